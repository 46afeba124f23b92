/*
 * Checks the menu scenes through the Host: locker room buttons and sign-in, level cards with their
 * medals and locks, the slider arrows and their edges, trophy cards and the rules screen. Each
 * test builds its own Host, which opens on LockerRoom, sets any scores or badges through
 * GameState, and then issues clicks, keys and waits. The waits of about 1.1 to 2.2 seconds give
 * the slides and scene changes time to finish before the next check.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LockerRoomButtonsOpenTheirScreensAndSignInFollowsTheService()
    {
        Host host = Play.Host();
        // Signing out first makes the next click a sign-in, whatever state an earlier test left.
        PlayGameServices.signOut();
        host.Do("click Sign in", "wait 0.1");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.Contains("toggle LockerRoom/Sign in: on", host.Show());
        host.Do("click Sign in", "wait 0.1");
        Assert.False(PlayGameServices.isSignedIn());
        Assert.Contains("toggle LockerRoom/Sign in: off", host.Show());
        // Leaderboards and Achievements leave the player signed in, while the Audio button
        // switches audio off.
        string printed = Play.Printed(() => host.Do("click Leaderboards", "click Achievements", "click Audio", "wait 0.1"));
        Assert.Contains("play services: leaderboard", printed);
        Assert.Contains("play services: achievements", printed);
        Assert.True(PlayGameServices.isSignedIn());
        Assert.False(GameState.IsAudioEnabled());
        host.Do("click Trophy room", "wait 1.2");
        Assert.Equal("TrophyCase", Engine.loadedLevel);
        host.Do("key Escape", "wait 2.2", "click Level select", "wait 1.2");
        Assert.Equal("LevelSelect", Engine.loadedLevel);
    }

    [Fact]
    public void LevelCardsShowProgressAndOnlyUnlockedCardsCanBePicked()
    {
        Host host = Play.Host();
        // The score goes to the current level after a fresh start, which is Basement, and 1450
        // lights silver but not gold. The dryer badge turns on Basement's all medal.
        GameState.SetScoreIfHighest(1450);
        GameState.AddBadge("dryer");
        host.Do("load LevelSelect", "wait 1.2");
        string show = host.Show();
        Assert.Contains("text Basement/info/score: 1,450", show);
        Assert.Contains("medal Slider/Basement/silver: on", show);
        Assert.Contains("medal Slider/Basement/gold: off", show);
        Assert.Contains("medal Slider/Basement/all: on", show);
        // StreetHockey is unlocked by Basement's score but has no score of its own, so its medals
        // are hidden while its card can still be picked. CommunityRink stays locked.
        Assert.Contains("medal Slider/StreetHockey/bronze: hidden", show);
        Assert.Contains("button Slider/StreetHockey/select: enabled", show);
        Assert.Contains("button Slider/CommunityRink/select: disabled", show);
        Assert.Contains("button Right: disabled", show);

        // Clicking a locked card leaves the scene unchanged, and clicking an unlocked one loads
        // Main with that level as current.
        host.Do("click CommunityRink", "wait 2.2");
        Assert.Equal("LevelSelect", Engine.loadedLevel);
        host.Do("click StreetHockey", "wait 2.2");
        Assert.Equal("Main", Engine.loadedLevel);
        Assert.Equal("StreetHockey", GameState.GetCurrentLevel());
    }

    [Fact]
    public void ArrowsMoveTheCardsAndDisableAtTheEdgesAndBackOrEscapeLeaves()
    {
        Host host = Play.Host();
        foreach (string scene in new[] { "TrophyCase", "LevelSelect" })
        {
            host.Do("load " + scene, "wait 1.2");
            Assert.Contains("button Right: disabled", host.Show());
            // Each Left click moves the slider 257 units, so four clicks from the start reach
            // -1028. At that point Left is disabled and a fifth click leaves the slider where it
            // is.
            for (int i = 0; i < 4; i++) host.Do("click Left", "wait 1.1");
            // The slider type differs between the two scenes, so it is looked up by the scene's
            // own type.
            Transform slider = ((Component)Object.FindObjectOfType(scene == "TrophyCase" ? typeof(CaseSlider) : typeof(Slider))).transform;
            Assert.Equal(-4 * 257, slider.position.x, 1);
            Assert.Contains("button Left: disabled", host.Show());
            Assert.Contains("button Right: enabled", host.Show());
            host.Do("click Left", "wait 1.1");
            Assert.Equal(-4 * 257, slider.position.x, 1);
            host.Do("click Back", "wait 2.2");
            Assert.Equal("LockerRoom", Engine.loadedLevel);
        }
        host.Do("load LevelSelect", "wait 1.2", "key Escape", "wait 2.2");
        Assert.Equal("LockerRoom", Engine.loadedLevel);
    }

    [Fact]
    public void TrophyCardsLightTheMedalsAndBadgesOfTheirLevel()
    {
        Host host = Play.Host();
        GameState.SetCurrentLevel("Pond");
        // A score of 1600 on Pond lights gold, and the beaver badge lights bonus but not all.
        // Basement has no score, so its bronze is off.
        GameState.SetScoreIfHighest(1600);
        GameState.AddBadge("beaver");
        host.Do("load TrophyCase", "wait 0.1");
        string show = host.Show();
        Assert.Contains("medal CaseSlider/Pond/gold: on", show);
        Assert.Contains("medal CaseSlider/Pond/bonus: on", show);
        Assert.Contains("medal CaseSlider/Pond/all: off", show);
        Assert.Contains("medal CaseSlider/Basement/bronze: off", show);
    }

    [Fact]
    public void RulesShowTheTermsAndGoBack()
    {
        Host host = Play.Host();
        host.Do("load Rules", "wait 1.2");
        string show = host.Show();
        // All four parts of the rules must appear as gui text.
        for (int part = 1; part <= 4; part++) Assert.Contains("gui: Contest rules, part " + part, show);
        host.Do("click Back To LockerRoom");
        Assert.Equal("LockerRoom", Engine.loadedLevel);
    }
}
