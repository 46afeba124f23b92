/*
 * Drives the contest form scene end to end against a GameServer listening on a free local port,
 * with its data file in the program's folder. xUnit builds a new instance for each test, so each
 * test gets its own server and Host, and Dispose stops that server afterwards. Tests feed the Host
 * command strings such as click, type, key and wait, then check its Show text, Engine.loadedLevel
 * and the UID kept by GameState. Fill enters every field the tests need and leaves only the email
 * to the caller.
 */
using System;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

public class ContestFormTests : IDisposable
{
    readonly GameServer server;
    readonly Host host;

    public ContestFormTests()
    {
        // A free port keeps this test's server from clashing with anything already listening.
        int port = Play.FreePort();
        server = new GameServer(port, System.IO.Path.Combine(AppContext.BaseDirectory, "data.json"));
        server.Start();
        host = Play.Host("http://127.0.0.1:" + port + "/ajax/server.interface.php");
        // previousScene is static, so each test sets it to Main again rather than keeping a value
        // left by an earlier test.
        ContestFormController.previousScene = "Main";
    }

    public void Dispose() { server.Stop(); }

    /// <summary>
    /// The email is a parameter, so one test can pass an address that is rejected only after Join.
    /// The region clicks come before the store and association lists, because the store list
    /// refuses to open without a region.
    /// </summary>
    void Fill(string email)
    {
        host.Do("load ContestForm", "type firstName Ann", "type lastName Lee", "type email " + email, "type phone 555-0100",
            "type postalCode K1A 0B1", "type country Canada", "click Female", "click Canadian",
            "click region_store", "wait 1.1", "click Ontario", "click store", "click Maple Hockey Shop",
            "click region_assoc", "click Ontario", "click association", "click Lakeside Minor Hockey Association");
    }

    [Fact]
    public void AValidFormIsSentAndTheReturnedIdIsStored()
    {
        Fill("ann@example.com");
        // Going by the asserted label, one year down and one month up from the picker's opening
        // date give 2012-02-01.
        host.Do("click birthdate", "click year down", "click month up", "click done");
        Assert.Contains("label fields/birthdate/value: 2012-02-01", host.Show());
        host.Do("click Join", "wait 0.1");
        Assert.Equal("ScoreScreen", Engine.loadedLevel);
        // This id comes back from the server after Join, and it must still be there after a later
        // scene load.
        Assert.Equal("100000000001", GameState.GetUID());
        host.Do("load LockerRoom");
        Assert.Equal("100000000001", GameState.GetUID());
    }

    [Fact]
    public void JoinMarksEveryInvalidFieldAtOnceAndSendsNothingUntilAllAreValid()
    {
        // Only the first name is filled, so the last name, the Canadian choice and the association
        // are all flagged by a single Join.
        host.Do("load ContestForm", "type firstName Ann", "type email x", "click Join", "wait 0.1");
        string show = host.Show();
        Assert.Contains("error fields/firstName/error: hidden", show);
        Assert.Contains("error fields/lastName/error: shown", show);
        Assert.Contains("error fields/canadian/error: shown", show);
        Assert.Contains("error fields/association/error: shown", show);

        Fill("ann@example.com");
        // Printed output is gathered across both rounds, so the final check that no createUser
        // call was made covers every Join in this test.
        string printed = Play.Printed(() => host.Do("type lastName ", "click Join", "wait 0.1"));
        show = host.Show();
        Assert.Contains("error fields/lastName/error: shown", show);
        // Exactly one shown error means that clearing the last name alone marks only that field,
        // and every other error is hidden again.
        Assert.Equal(1, show.Split('\n').Count(l => l.EndsWith("error: shown")));

        // A new store region clears the store picked for the old one.
        printed += Play.Printed(() => host.Do("type lastName Lee", "click region_store", "wait 1.1", "click Quebec", "click Join", "wait 0.1"));
        show = host.Show();
        Assert.Contains("label store/button/label: Select Store", show);
        Assert.Contains("error fields/store/error: shown", show);
        Assert.Contains("error fields/lastName/error: hidden", show);
        Assert.DoesNotContain("createUser", printed);
        Assert.Equal("ContestForm", Engine.loadedLevel);
    }

    [Fact]
    public void AFieldErrorFromTheServerMarksThatField()
    {
        // This address has no dot after the @. The form is sent, and the email field ends up
        // marked while the last name stays clear and the scene does not change.
        Fill("ann@example");
        host.Do("click Join", "wait 0.1");
        string show = host.Show();
        Assert.Contains("error fields/email/error: shown", show);
        Assert.Contains("error fields/lastName/error: hidden", show);
        Assert.Equal("ContestForm", Engine.loadedLevel);
    }

    [Fact]
    public void AStoreListWithoutItsRegionOpensTheRegionErrorPopup()
    {
        // Opening the store list before any region is picked shows a popup. While the popup is
        // open, the form's fields stop taking clicks, because their colliders are disabled.
        host.Do("load ContestForm", "click store", "wait 0.1");
        Assert.Contains("Please select a region first.", host.Show());
        Assert.False(GameObject.Find("firstName").collider.enabled);
        // After OK and a 0.4 second wait, the popup is gone and the first name collider is enabled
        // again.
        host.Do("click OK", "wait 0.4");
        Assert.DoesNotContain("Please select a region first.", host.Show());
        Assert.True(GameObject.Find("firstName").collider.enabled);
    }

    [Fact]
    public void SkipKeepsTheIdAndTheFormOpensOnceADayAfterAScoredLevel()
    {
        // A level played with one drag leaves a score, so the form opens instead of the score
        // screen.
        host.PlayLevel("drag 0 90");
        Assert.Equal("ContestForm", Engine.loadedLevel);
        // The UID is set before Skip, which checks that skipping keeps an existing id rather than
        // clearing it.
        GameState.SetUID("100000000001");
        host.Do("click Skip", "wait 0.1");
        Assert.Equal("ScoreScreen", Engine.loadedLevel);
        Assert.Equal("100000000001", GameState.GetUID());
        // The form has already been shown today, so a second scored level goes straight to
        // ScoreScreen.
        host.PlayLevel("drag 0 90");
        Assert.Equal("ScoreScreen", Engine.loadedLevel);
    }

    [Fact]
    public void TermsFromTheMenuShowAloneAndGoBack()
    {
        // Opened from the locker room, the terms show with only a Back button, no Accept and no
        // form fields, and Escape returns to LockerRoom.
        host.Do("load LockerRoom", "click Info", "wait 1.5");
        string show = host.Show();
        Assert.Contains("Contest rules, part 1", show);
        Assert.Contains("label TermsOfService(Clone)/Back/label: Back", show);
        Assert.DoesNotContain("Accept", show);
        Assert.DoesNotContain("firstName", show);
        host.Do("key Escape");
        Assert.Equal("LockerRoom", Engine.loadedLevel);
    }

    [Fact]
    public void TheTermsPopupFromTheFormSetsTheTermsToggle()
    {
        // Accept closes the terms and turns the form's terms toggle on. Decline turns it off.
        host.Do("load ContestForm", "click Read terms", "wait 0.1", "click Accept", "wait 0.1");
        Assert.Contains("toggle form/terms/Terms: on", host.Show());
        Assert.DoesNotContain("Contest rules", host.Show());
        host.Do("click Read terms", "wait 0.1", "click Decline", "wait 0.1");
        Assert.Contains("toggle form/terms/Terms: off", host.Show());
    }
}
