/*
 * Checks that the achievement manager awards each achievement once and derives progress from saved
 * player statistics. BuildManager creates the manager inside an engine build and copies every
 * completion event's ID into a list the test owns. The test first awards one achievement twice. It
 * then saves level, jump and time prefs, restarts, and rebuilds the manager. After the rebuild it
 * checks three things: the saved award is not raised again, zone and trophy progress follows the
 * saved values, and the jump counter crosses its target exactly once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static MelriLio_Enums;

public class AchievementTests : TestWorld
{
    static AchievementManager BuildManager(List<Achievement> awarded)
    {
        AchievementManager manager = null;
        // The handler is attached only after Build returns, so a completion raised while the
        // manager is being built would not reach the awarded list.
        EngineDriver.Build(() =>
        {
            manager = Make<AchievementManager>("Achievements");
            manager.m_achievements = Data.Achievements();
        });
        // Only the ID is kept, so the test can compare both the order and the count of awards
        // against a plain array.
        manager.AchievementCompletedEvent += info => awarded.Add(info.ID);
        return manager;
    }

    [Fact]
    public void AwardedOnceAndProgressFromStatistics()
    {
        List<Achievement> awarded = new List<Achievement>();
        AchievementManager manager = BuildManager(awarded);
        manager.AchievementCompleted(Achievement.COMPLETE_A_LEVEL);
        // A second completion of an already awarded achievement must raise no event, so the list
        // still holds one entry.
        manager.AchievementCompleted(Achievement.COMPLETE_A_LEVEL);
        Assert.Equal(new[] { Achievement.COMPLETE_A_LEVEL }, awarded);
        Assert.Equal(1f, manager.GetAchievementProgress(Achievement.COMPLETE_A_LEVEL).percent);
        Assert.Equal(0f, manager.GetAchievementProgress(Achievement.COMPLETE_WITHOUT_TURNING).percent);

        // These values are saved before Restart, and the assertions after the rebuild rely on them
        // surviving it.
        PlayerPrefs.SetInt("LevelReached", 14);
        PlayerPrefs.SetInt("JumpCount", 7998);
        PlayerPrefs.SetFloat("Level_1_Time", 10f);
        PlayerPrefs.SetFloat("Level_2_Time", 30f);
        PlayerPrefs.Save();
        Restart();
        awarded.Clear();
        manager = BuildManager(awarded);
        // After the restart the award comes from the saved state, so completing it again raises no
        // event but still reads as awarded.
        manager.AchievementCompleted(Achievement.COMPLETE_A_LEVEL);
        Assert.Empty(awarded);
        Assert.True(manager.GetAchievement(Achievement.COMPLETE_A_LEVEL).awarded);

        AchievementManager.AchievementProgress zone1 = manager.GetAchievementProgress(Achievement.COMPLETE_FIRST_ZONE);
        AchievementManager.AchievementProgress zone2 = manager.GetAchievementProgress(Achievement.COMPLETE_SECOND_ZONE);
        // With LevelReached at 14 the first zone reads 10 of 10 (percent 1) and the second 3 of 10
        // (percent 0.3); the percent is current over target.
        Assert.Equal((10, 10, 1f), (zone1.currentValue, zone1.targetValue, zone1.percent));
        Assert.Equal((3, 10, 0.3f), (zone2.currentValue, zone2.targetValue, zone2.percent));
        Assert.Equal(0, manager.GetAchievementProgress(Achievement.COMPLETE_THIRD_ZONE).currentValue);
        // Two saved times give 0.2 of ten bronze trophies, so both count towards bronze; the
        // 10-second time alone counts towards gold, giving 0.1.
        Assert.Equal(0.2f, manager.GetAchievementProgress(Achievement.GET_10_BRONZE_TROPHIES).percent);
        Assert.Equal(0.1f, manager.GetAchievementProgress(Achievement.GET_10_GOLD_TROPHIES).percent);

        // 7998 saved jumps plus one gives 7999, still under 8000, so nothing is awarded; the next
        // jump reaches 8000 and raises the event once, and a third jump raises nothing more.
        GameStatistics.PlayerJumped();
        Assert.Equal(7999, manager.GetAchievementProgress(Achievement.JUMP_8000_TIMES).currentValue);
        Assert.Empty(awarded);
        GameStatistics.PlayerJumped();
        Assert.Equal(new[] { Achievement.JUMP_8000_TIMES }, awarded);
        Assert.Equal(1f, manager.GetAchievementProgress(Achievement.JUMP_8000_TIMES).percent);
        GameStatistics.PlayerJumped();
        Assert.Single(awarded);
    }
}
