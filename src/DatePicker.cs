/*
 * A date-picker popup. Launcher seeds it from a year-month-day label. The arrow actions step day,
 * month or year within bounds, and Update mirrors the values into their labels each frame. OK
 * writes the date back to the opening label, unlocks the form and destroys the popup.
 */
using UnityEngine;
using System;
using System.Linq;

public class DatePicker:MonoBehaviour {

    private int day;
    private int month;
    private int year;
    private int depthAdd;

    public ContestFormController controller;
    public UILabel controllingWidget;

    public UIAction dayUp;
    public UIAction dayDown;
    public UIAction monthUp;
    public UIAction monthDown;
    public UIAction yearUp;
    public UIAction yearDown;
    public UILabel dayLabel;
    public UILabel monthLabel;
    public UILabel yearLabel;
    public UIAction ok;





    /// <summary>
    /// For example, "1990-03-07" gives year 1990, month 3 and day 7; int.Parse throws on a missing
    /// or non-numeric part.
    /// </summary>
    public void SetFromString(string s) {
        string[] parts = s.Split('-');
        day = int.Parse(parts[2]);
        month = int.Parse(parts[1]);
        year = int.Parse(parts[0]);
       
    }

    public void Start() {
        dayUp.action = () => { HandleChanges(0, 0, 1); };
        dayDown.action = () => { HandleChanges(0, 0, -1); };
        monthUp.action = () => { HandleChanges(0, 1, 0); };
        monthDown.action = () => { HandleChanges(0, -1, 0); };
        yearUp.action = () => { HandleChanges(1, 0, 0); };
        yearDown.action = () => { HandleChanges(-1, 0, 0); };
        ok.action = () => { Submit(); };

    }

    public void Submit() {
        // Month and day are zero-padded, giving e.g. "1990-03-07", which SetFromString reads back.
        controllingWidget.text = SelectedYear + "-" + SelectedMonth.ToString("D2") + "-" + SelectedDay.ToString("D2");
        controller.FieldsEnabled(true);
        Destroy(this.gameObject);
    
    }

    public void Update() {
    
        this.dayLabel.text = SelectedDay+string.Empty;
        this.monthLabel.text = SelectedMonth+string.Empty;
        this.yearLabel.text = SelectedYear+string.Empty;
    }

    public int SelectedMonth {
        get {
            return month;
        }
        set { month = value; }
    }
    public int SelectedYear {
        get {
            return year;
        }
        set {
            year = value;
        }
    }

    public int SelectedDay {
        get {
            return day;
        }
        set {
            day = value;
        }
    }


    /// <summary>
    /// Lifts the popup above the opening widget: if the highest depth there is 5, then 6 is added
    /// to each of its own widgets, so depth 0 becomes 6.
    /// </summary>
    public void SetDepth() {
        int highestDepth = 0;
        this.controllingWidget.GetComponentsInChildren<UIWidget>().ToList().ForEach(delegate(UIWidget w) {
           
            if (w.depth > highestDepth) {
                highestDepth = w.depth;
            }
        
        });
        this.depthAdd = highestDepth + 1;
        this.GetComponentsInChildren<UIWidget>().ToList().ForEach(delegate(UIWidget w) {

            w.depth += this.depthAdd;

        });
    
    }
    /// <summary>
    /// Out-of-range steps are ignored rather than wrapped around. A month change resets the day to
    /// 1, and a year change keeps it within the month, so it never exceeds the month's length.
    /// </summary>
    void HandleChanges(int y, int m, int d) {

        if (d != 0) {
            int dim = System.DateTime.DaysInMonth(SelectedYear, SelectedMonth);
            // Example: day 31 of a 31-day month plus one gives 32, which fails the check and is
            // ignored.
            if (SelectedDay + d <= dim && SelectedDay + d > 0) {
                SelectedDay = SelectedDay + d;
            }

        } 
        if (m != 0) {
            if (SelectedMonth + m <= 12 && SelectedMonth + m > 0) {
                SelectedMonth = SelectedMonth + m;
                SelectedDay = 1;
            }
        } 

        if (y != 0) {
            if (SelectedYear + y >= 1900 && SelectedYear + y <= 2013) {
                SelectedYear = SelectedYear + y;
                // Example: 29 February stepped to a non-leap year becomes the 28th.
                SelectedDay = Math.Min(SelectedDay, System.DateTime.DaysInMonth(SelectedYear, SelectedMonth));
            }
        
        }

    }

}
