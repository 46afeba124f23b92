/*
 * Checks the score screen. The tests cover its text, its medals and badges, the best score it
 * keeps per level and sends to PlayGameServices, and its Replay, Next and Lockerroom buttons.
 * Other tests submit scores over HTTP to a GameServer on a free local port, check that a later
 * score reuses the session, and check that the screen still works when no server answers.
 */
using System;
using Server;
using UnityEngine;
using Xunit;

public class ScoreTests
{
    [Fact]
    public void TheScoreScreenShowsTheScoreMedalsAndBadgesAndStoresTheBest()
    {
        Host host = Play.Host();
        GameState.SetCurrentLevel("Pond");
        GameState.latestScore = 1400;
        GameState.latestAll = "fish";
        host.Do("load ScoreScreen");
        string show = host.Show();
        // The score is shown with a thousands separator.
        Assert.Contains("text ScoreScreen/score: 1,400", show);
        Assert.Contains("text ScoreScreen/title: LEVEL COMPLETE!", show);
        // For Pond, 1400 earns silver but not gold.
        Assert.Contains("medal ScoreScreen/silver: on", show);
        Assert.Contains("medal ScoreScreen/gold: off", show);
        // A badge is on, off or hidden. Setting latestAll to fish turns Badge_fish on.
        Assert.Contains("medal ScoreScreen/Badge_fish: on", show);
        Assert.Contains("medal ScoreScreen/Badge_beaver: off", show);
        Assert.Contains("medal ScoreScreen/Badge_dryer: hidden", show);
        Assert.Equal(1400, GameState.GetScore("Pond"));
        Assert.Equal(1400, PlayGameServices.scores["YOUR_LEADERBOARD_ID"]);
        // HasAll is true for Pond after the screen loaded with a non-empty latestAll.
        Assert.True(GameState.HasAll("Pond"));

        GameState.latestScore = 200;
        GameState.latestAll = string.Empty;
        host.Do("load ScoreScreen");
        // A score of 200 gives the incomplete title and no bronze, and the next lines show the
        // stored best stays at 1400.
        Assert.Contains("text ScoreScreen/title: LEVEL INCOMPLETE! TRY AGAIN!", host.Show());
        Assert.Contains("medal ScoreScreen/bronze: off", host.Show());
        Assert.Equal(1400, GameState.GetScore("Pond"));
        host.Do("click Replay", "wait 1.2");
        Assert.Equal("Main", Engine.loadedLevel);
    }

    [Fact]
    public void ScoresReachTheServerAndALaterSubmissionReusesTheValidatedSession()
    {
        // FreePort binds to port 0 so the system picks an unused port, reads that port and
        // releases it for the server.
        int port = Play.FreePort();
        GameServer server = new GameServer(port, System.IO.Path.Combine(AppContext.BaseDirectory, "data.json"));
        server.Start();
        try
        {
            Host host = Play.Host("http://127.0.0.1:" + port + "/ajax/server.interface.php");
            GameState.SetCurrentLevel("Pond");
            GameState.latestScore = 700;
            host.Do("load ScoreScreen", "wait 0.1");
            GameState.latestScore = 300;
            host.Do("load ScoreScreen", "wait 0.1");
            Assert.Equal(2, server.Scores.Count);
            // The server records Pond as stage 3 with the first score, 700.
            Assert.Equal((3, 700), (server.Scores[0].stage, server.Scores[0].points));
            Assert.Equal(300, server.Scores[1].points);
            // The second submission carries the same session id, so the session from the first
            // submission was reused.
            Assert.Equal(server.Scores[0].sessionID, server.Scores[1].sessionID);
        }
        finally
        {
            // Stopping the server in finally frees the port even when an assertion fails.
            server.Stop();
        }
    }

    [Fact]
    public void WithoutAServerNoScoreIsSubmittedAndTheScreenStillWorks()
    {
        // The default host address has nothing listening, so every request fails.
        Host host = Play.Host();
        // A session from an earlier run: validating it and asking for a new one both fail.
        WebServices.currentSessionID = "old";
        string printed = Play.Printed(() => host.Do("load ScoreScreen", "wait 0.1"));
        Assert.DoesNotContain("exception", printed);
        Assert.DoesNotContain("Submitting score", printed);
        // The failed calls leave the stored session id unchanged.
        Assert.Equal("old", WebServices.currentSessionID);
        host.Do("click Lockerroom", "wait 0.1");
        Assert.Equal("LockerRoom", Engine.loadedLevel);
    }

    [Fact]
    public void NextPlaysTheNextUnlockedLevelAndTheLastLevelGoesBackToTheLockerRoom()
    {
        Host host = Play.Host();
        GameState.latestScore = 1300;
        // After a score of 1300, Next moves the current level to StreetHockey and loads Main.
        host.Do("load ScoreScreen", "click Next", "wait 1.2");
        Assert.Equal("Main", Engine.loadedLevel);
        Assert.Equal("StreetHockey", GameState.GetCurrentLevel());

        // With Store as the current level, Next returns to LockerRoom rather than loading Main.
        GameState.SetCurrentLevel("Store");
        host.Do("load ScoreScreen", "click Next", "wait 1.2");
        Assert.Equal("LockerRoom", Engine.loadedLevel);
    }
}
