/*
 * Checks the limits of DatePicker's step buttons. It wires seven bare UIAction objects into a
 * picker, sets a date by string, calls Start by hand and presses the buttons through OnPress(true)
 * directly, with no Host and no frames.
 */
using UnityEngine;
using Xunit;

public class DatePickerTests
{
    static UIAction Button(GameObject picker) { return new GameObject("button").AddComponent<UIAction>(); }

    [Fact]
    public void StepsStayWithinBoundsAndAMonthChangeResetsTheDay()
    {
        Engine.Reset();
        GameObject go = new GameObject("DatePicker");
        DatePicker picker = go.AddComponent<DatePicker>();
        picker.dayUp = Button(go); picker.dayDown = Button(go); picker.monthUp = Button(go);
        picker.monthDown = Button(go); picker.yearUp = Button(go); picker.yearDown = Button(go); picker.ok = Button(go);
        picker.SetFromString("2012-02-28");
        // Start is called only after the buttons and the date are in place.
        picker.Start();

        // Starting from 2012-02-28, two presses give 29 and no more, because February 2012 has 29
        // days.
        picker.dayUp.OnPress(true);
        picker.dayUp.OnPress(true);
        Assert.Equal(29, picker.SelectedDay);
        // A month step from 02-29 gives 03-01, because the day goes back to 1.
        picker.monthUp.OnPress(true);
        Assert.Equal((3, 1), (picker.SelectedMonth, picker.SelectedDay));
        picker.dayDown.OnPress(true);
        Assert.Equal(1, picker.SelectedDay);
        // Twelve presses from March stop at 12, so months clamp rather than wrap into a new year.
        for (int i = 0; i < 12; i++) picker.monthUp.OnPress(true);
        Assert.Equal(12, picker.SelectedMonth);
        // Two presses from 2012 reach only 2013, which is the highest year.
        picker.yearUp.OnPress(true);
        picker.yearUp.OnPress(true);
        Assert.Equal(2013, picker.SelectedYear);
        // The date 1900-01-31 sits at the lowest year and month and the last day of January, so
        // each of the three presses leaves it unchanged.
        picker.SetFromString("1900-01-31");
        picker.yearDown.OnPress(true);
        picker.monthDown.OnPress(true);
        picker.dayUp.OnPress(true);
        Assert.Equal((1900, 1, 31), (picker.SelectedYear, picker.SelectedMonth, picker.SelectedDay));
    }
}
