/*
 * Checks the trophy tier for a level time, how the best time is kept, and that trophy counts
 * survive a restart. BuildManagers creates the achievement, score and social managers and runs one
 * frame. PlayLevel wraps a number of simulated engine seconds between StartLevel and
 * LevelComplete, so the recorded time is that simulated time. The test plays level 1 in 16, 20 and
 * 10 seconds. It checks that only a faster time replaces the best, that counts move between tiers,
 * and that the results read back after Restart.
 */
using UnityEngine;
using Xunit;
using static MelriLio_Enums;

public class GameStatisticsTests : TestWorld
{
    static void BuildManagers()
    {
        EngineDriver.Build(() =>
        {
            Make<AchievementManager>("Achievements").m_achievements = Data.Achievements();
            Make<ScoreManager>("Scores");
            Make<SocialManager>("Social");
        });
        // One frame runs after the build, so the new managers have been through a frame before any
        // level is played.
        EngineDriver.RunFrames(1);
    }

    static void PlayLevel(float seconds)
    {
        GameStatistics.StartLevel();
        EngineDriver.RunSeconds(seconds);
        GameStatistics.LevelComplete();
    }

    [Fact]
    public void TrophyTiersCountsAndBestTimes()
    {
        // For level 1 the tier limits are inclusive: 14.5 is still gold (3), 18 still silver (2),
        // 23 still bronze (1), and anything slower earns 0.
        Assert.Equal(3, GameStatistics.GetTrophyForTime(1, 14.5f));
        Assert.Equal(2, GameStatistics.GetTrophyForTime(1, 14.6f));
        Assert.Equal(2, GameStatistics.GetTrophyForTime(1, 18f));
        Assert.Equal(1, GameStatistics.GetTrophyForTime(1, 18.1f));
        Assert.Equal(1, GameStatistics.GetTrophyForTime(1, 23f));
        Assert.Equal(0, GameStatistics.GetTrophyForTime(1, 23.1f));

        BuildManagers();
        PlayLevel(16f);
        // The one-decimal tolerance allows for a time summed from frame steps rather than set
        // exactly.
        Assert.Equal(16f, GameStatistics.GetBestTime(1), 1);
        Assert.Equal(2, GameStatistics.GetTrophyForLevel(1));
        // A silver run counts as silver, and it also counts as bronze when the flag is true; with
        // the flag false only the exact tier is counted.
        Assert.Equal(1, GameStatistics.GetSilverTrophyCount(false));
        Assert.Equal(1, GameStatistics.GetBronzeTrophyCount(true));
        Assert.Equal(0, GameStatistics.GetBronzeTrophyCount(false));
        Assert.Equal(0, GameStatistics.GetGoldTrophyCount());

        // A slower 20-second run must leave the best time at 16.
        PlayLevel(20f);
        Assert.Equal(16f, GameStatistics.GetBestTime(1), 1);

        // A 10-second run replaces the best and moves the level from silver to gold. The exact
        // silver count drops to 0 while the inclusive count stays at 1, and the first gold awards
        // GET_A_GOLD_TROPHY but not the ten-gold achievement.
        PlayLevel(10f);
        Assert.Equal(10f, GameStatistics.GetBestTime(1), 1);
        Assert.Equal(1, GameStatistics.GetGoldTrophyCount());
        Assert.Equal(0, GameStatistics.GetSilverTrophyCount(false));
        Assert.Equal(1, GameStatistics.GetSilverTrophyCount(true));
        Assert.True(AchievementManager.Instance.GetAchievement(Achievement.GET_A_GOLD_TROPHY).awarded);
        Assert.False(AchievementManager.Instance.GetAchievement(Achievement.GET_10_GOLD_TROPHIES).awarded);

        // After Restart the best time and trophy are read back from saved state; level 2 was never
        // played, so its trophy is 0.
        Restart();
        Assert.Equal(10f, GameStatistics.GetBestTime(1), 1);
        Assert.Equal(3, GameStatistics.GetTrophyForLevel(1));
        Assert.Equal(0, GameStatistics.GetTrophyForLevel(2));
    }
}
