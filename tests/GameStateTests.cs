/*
 * Checks GameState's static rules for unlocks, medals, badges, thresholds, form timing, network
 * ids and leaderboard totals. GameState, PlayGameServices and the engine state are shared statics,
 * so the constructor resets the engine and clears achievements and the latest score, all and bonus
 * before each test. Each test then builds its own state only through GameState calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameStateTests
{
    public GameStateTests()
    {
        Engine.Reset();
        PlayGameServices.achievements.Clear();
        GameState.latestScore = 0;
        GameState.latestAll = string.Empty;
        GameState.latestBonus = string.Empty;
    }

    [Fact]
    public void LevelsUnlockInOrderAtTheBronzeScoreOfTheLevelBefore()
    {
        Assert.True(GameState.CleanSlate());
        GameState.SetCurrentLevel("Basement");
        // The bronze score for Basement is 1300: 1299 unlocks nothing, and 1300 unlocks
        // StreetHockey.
        GameState.SetScoreIfHighest(1299);
        Assert.Equal(new[] { "Basement" }, GameState.UnlockedLevels());
        GameState.SetScoreIfHighest(1300);
        Assert.Equal(new[] { "Basement", "StreetHockey" }, GameState.UnlockedLevels());
        GameState.SetCurrentLevel("Pond");
        GameState.SetScoreIfHighest(5000);
        Assert.Equal(new[] { "Basement", "StreetHockey", "JuniorArena" }, GameState.UnlockedLevels());
        Assert.False(GameState.CleanSlate());
    }

    [Fact]
    public void MedalsAndBadgesAreAwardedOnceEachUnlockingItsAchievement()
    {
        GameState.SetCurrentLevel("Pond");
        // A score of 1450 on Pond passes silver but not gold, which is 1600 as the next test
        // shows.
        GameState.latestScore = 1450;
        GameState.latestAll = "fish";
        // The check runs twice, yet only three achievements are unlocked, so a medal or badge
        // already held is not awarded again.
        string printed = Play.Printed(() => { GameState.CheckScoreForMedalsAndBadges(); GameState.CheckScoreForMedalsAndBadges(); });
        Assert.Equal(3, printed.Split('\n').Count(l => l.StartsWith("play services: achievement unlocked")));
        Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_16", "YOUR_ACHIEVEMENT_ID_17", "YOUR_ACHIEVEMENT_ID_19" }, PlayGameServices.achievements);
        Assert.True(GameState.HasLevelMedal("Pond", MedalType.Silver));
        Assert.False(GameState.HasLevelMedal("Pond", MedalType.Gold));
        Assert.True(GameState.HasAll("Pond"));
        Assert.False(GameState.HasBonus("Pond"));
        Assert.Equal(new[] { "fish" }, GameState.GetAquiredBadges());
    }

    [Fact]
    public void ThresholdsAndNextLevel()
    {
        Assert.Equal(1600, GameState.MedalThreshold("Pond", MedalType.Gold));
        Assert.Equal(1100, GameState.MedalThreshold("CommunityRink", MedalType.Bronze));
        // A level name that is not known gives a threshold of 0.
        Assert.Equal(0, GameState.MedalThreshold("Nowhere", MedalType.Gold));
        Assert.Equal(new[] { "mask", "goal" }, GameState.GetAvailableBadges("JuniorArena"));
        // With no scores yet, NextLevel is the first level.
        Assert.Equal("Basement", GameState.NextLevel());
        GameState.SetScoreIfHighest(1300);
        GameState.SetNext();
        Assert.Equal("StreetHockey", GameState.GetCurrentLevel());
        // The overload without a level name uses the current level, which SetNext has just moved
        // to StreetHockey.
        Assert.Equal(1400, GameState.MedalThreshold(MedalType.Silver));
    }

    [Fact]
    public void TheFormShowsOnceADayAndOnlyAfterAScore()
    {
        // Without a score, the form never shows. The first call after a score returns true and the
        // second returns false the same day. Setting formShowDate to yesterday makes it show
        // again.
        Assert.False(GameState.ShouldShowForm());
        GameState.latestScore = 100;
        Assert.True(GameState.ShouldShowForm());
        Assert.False(GameState.ShouldShowForm());
        PlayerPrefs.SetString("formShowDate", System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        Assert.True(GameState.ShouldShowForm());
    }

    [Fact]
    public void NetworkIdAndLeaderboardTotal()
    {
        Assert.Equal(3, GameState.GetLevelNetworkId("Pond"));
        // A level name that is not known gives network id 7.
        Assert.Equal(7, GameState.GetLevelNetworkId("Nowhere"));
        GameState.SetScoreIfHighest(1300);
        GameState.SetCurrentLevel("Store");
        GameState.SetScoreIfHighest(2000);
        GameState.AddBadge("hammer");
        GameState.UpdateLeaderboards();
        // The total 3300 is 1300 on the level current after the reset plus 2000 on Store.
        Assert.Equal(3300, PlayGameServices.scores["YOUR_LEADERBOARD_ID"]);
        Assert.Equal(new[] { "bonus" }, GameState.GetHasAllBonusNetworkInfo("Store"));
    }
}
