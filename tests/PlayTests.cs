/*
 * Drives the Main level through a scripted host that loads scenes, waits, clicks, drags and
 * presses keys. The tests then check the score, the printed audio and animation lines, the shot
 * icons and the loaded scene. Ready leaves the host at Main just after Start has been clicked.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Ready loads Main, waits 1.5 seconds, clicks Start and then waits half a second before
    /// returning the host.
    /// </summary>
    static Host Ready()
    {
        Host host = Play.Host();
        host.Do("load Main", "wait 1.5", "click Start", "wait 0.5");
        return host;
    }

    [Fact]
    public void AShotThatMeetsItsConditionScoresAndPlaysItsSoundAndAnimation()
    {
        Host host = Ready();
        // A second release before the delayed shot fires is ignored.
        string printed = Play.Printed(() => host.Do("drag 0 90", "drag 0 90", "wait 3"));
        Assert.Equal(300, Static.ScoreBoard.score);
        Assert.Contains("audio: assets/Basement/clunk.wav", printed);
        Assert.Contains("anim: dryer(Clone) plays hit", printed);
        host.Do("wait 4");
        // Five icons left after one shot means six at the start, matching the six drags that
        // PlayLevel makes.
        Assert.Contains("shot icons: 5 left", host.Show());
        Assert.True(Static.SceneCtrl.PlayerReady);
    }

    [Fact]
    public void ADragToTheRightTurnsTheArmAndAimsTheShotAtTheSocksOnTheLeft()
    {
        Host host = Ready();
        // Dragging to the right aims the shot left at the socks: 250 points, the flop sound, a
        // wobble and no hit animation.
        string printed = Play.Printed(() => host.Do("drag 120 110", "wait 3"));
        Assert.Equal(250, Static.ScoreBoard.score);
        Assert.Contains("audio: assets/Basement/flop.wav", printed);
        Assert.Contains("anim: socks(Clone) plays wobble", printed);
        Assert.DoesNotContain("plays hit", printed);
    }

    [Fact]
    public void ALevelPlayedToItsEndGoesToTheScoreScreen()
    {
        Host host = Play.Host();
        // formShowDate is set to today in yyyy-MM-dd form before the level is played. With this
        // set, the level's end is expected to reach ScoreScreen.
        PlayerPrefs.SetString("formShowDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
        host.PlayLevel("drag 0 90");
        Assert.Equal("ScoreScreen", Engine.loadedLevel);
        // 1800 is six drags of 0 90 at 300 each, the score one such drag gives in the first test.
        Assert.Equal(1800, GameState.latestScore);
        Assert.Equal(1800, GameState.GetScore("Basement"));
        Assert.Equal(string.Empty, GameState.latestAll);
    }

    [Fact]
    public void BackAndEscapeFadeToTheLockerRoom()
    {
        Host host = Ready();
        // Both Escape and, further down, the Back button reach LockerRoom after 1.5 seconds.
        host.Do("key Escape", "wait 1.5");
        Assert.Equal("LockerRoom", Engine.loadedLevel);
        host.Do("load Main", "wait 0.5", "click Back", "wait 1.5");
        Assert.Equal("LockerRoom", Engine.loadedLevel);
    }
}
