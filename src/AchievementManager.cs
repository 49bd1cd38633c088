/*
 * Keeps the achievement list for the game's lifetime as one instance that survives scene loads,
 * and restores each awarded flag from PlayerPrefs in Awake. AchievementCompleted is the only path
 * here that awards: it sets the flag, saves it, reports it to the Social service when signed in,
 * then raises AchievementCompletedEvent. GetAchievementProgress turns statistics into a count and
 * a target for each achievement through Progress, which caps the count and lets an awarded flag
 * force a full bar. Lookups index m_achievements by the enum value, so the array must follow enum
 * order and be as long as the enum.
 */
using System;
using UnityEngine;
using static MelriLio_Enums;

/// <summary>
/// The achievements, one AchievementInfo per Achievement in the enum's order. Awarded states are
/// kept in PlayerPrefs; progress towards counted achievements comes from GameStatistics.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    [Serializable]
    public class AchievementInfo
    {
        /// <summary>
        /// Used as the PlayerPrefs key in Awake and as the online ID; it should equal the element's
        /// index, since AchievementCompleted saves under the id it was called with.
        /// </summary>
        public Achievement ID;
        public string Name;
        public string preAwardDesc;
        public string postAwardDesc;
        public Sprite icon;
        /// <summary>
        /// Awake overwrites whatever the inspector holds here with the saved value.
        /// </summary>
        public bool awarded;
    }

    /// <summary>
    /// percent runs 0 to 1. targetValue is 0 for achievements without a count.
    /// </summary>
    public class AchievementProgress
    {
        public float percent;
        public int currentValue;
        public int targetValue;
    }

    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself.
    /// </summary>
    public static AchievementManager Instance;

    public AchievementInfo[] m_achievements;

    public event Action<AchievementInfo> AchievementCompletedEvent;

    const int LEVELS_PER_ZONE = 10;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            // Only the surviving instance reads the flags; a key never written reads as 0, meaning
            // not awarded.
            foreach (AchievementInfo achi in m_achievements)
            {
                achi.awarded = PlayerPrefs.GetInt(AwardedKey(achi.ID), 0) == 1;
            }
        }
    }

    public AchievementInfo GetAchievement(Achievement id)
    {
        // An id whose value is past the end of the array throws IndexOutOfRangeException.
        return m_achievements[(int)id];
    }

    /// <summary>
    /// Awards the achievement the first time only; later calls do nothing.
    /// </summary>
    public void AchievementCompleted(Achievement id)
    {
        AchievementInfo achi = GetAchievement(id);

        if (achi.awarded)
        {
            return;
        }

        // The flag is set before the event is raised, so a handler that calls AchievementCompleted
        // again for the same id returns early.
        achi.awarded = true;
        PlayerPrefs.SetInt(AwardedKey(id), 1);
        // Writes to disk at once rather than waiting for Unity to save PlayerPrefs on quit.
        PlayerPrefs.Save();

        Debugger.Print("Achievement completed: " + achi.Name);

        ReportOnline(achi);

        if (AchievementCompletedEvent != null)
        {
            AchievementCompletedEvent(achi);
        }
    }

    public AchievementProgress GetAchievementProgress(Achievement id)
    {
        switch (id)
        {
            // Zone indexes 0 to 3 go to LevelsCompletedInZone, and each zone's target is ten
            // levels.
            case Achievement.COMPLETE_FIRST_ZONE: return Progress(id, LevelsCompletedInZone(0), LEVELS_PER_ZONE);
            case Achievement.COMPLETE_SECOND_ZONE: return Progress(id, LevelsCompletedInZone(1), LEVELS_PER_ZONE);
            case Achievement.COMPLETE_THIRD_ZONE: return Progress(id, LevelsCompletedInZone(2), LEVELS_PER_ZONE);
            case Achievement.COMPLETE_FOURTH_ZONE: return Progress(id, LevelsCompletedInZone(3), LEVELS_PER_ZONE);

            case Achievement.GET_A_BRONZE_TROPHY: return Progress(id, GameStatistics.GetBronzeTrophyCount(true), 1);
            case Achievement.GET_10_BRONZE_TROPHIES: return Progress(id, GameStatistics.GetBronzeTrophyCount(true), 10);
            case Achievement.GET_20_BRONZE_TROPHIES: return Progress(id, GameStatistics.GetBronzeTrophyCount(true), 20);
            case Achievement.GET_30_BRONZE_TROPHIES: return Progress(id, GameStatistics.GetBronzeTrophyCount(true), 30);
            case Achievement.GET_40_BRONZE_TROPHIES: return Progress(id, GameStatistics.GetBronzeTrophyCount(true), 40);

            case Achievement.GET_A_SILVER_TROPHY: return Progress(id, GameStatistics.GetSilverTrophyCount(true), 1);
            case Achievement.GET_10_SILVER_TROPHIES: return Progress(id, GameStatistics.GetSilverTrophyCount(true), 10);
            case Achievement.GET_20_SILVER_TROPHIES: return Progress(id, GameStatistics.GetSilverTrophyCount(true), 20);
            case Achievement.GET_30_SILVER_TROPHIES: return Progress(id, GameStatistics.GetSilverTrophyCount(true), 30);
            case Achievement.GET_40_SILVER_TROPHIES: return Progress(id, GameStatistics.GetSilverTrophyCount(true), 40);

            case Achievement.GET_A_GOLD_TROPHY: return Progress(id, GameStatistics.GetGoldTrophyCount(), 1);
            case Achievement.GET_10_GOLD_TROPHIES: return Progress(id, GameStatistics.GetGoldTrophyCount(), 10);
            case Achievement.GET_20_GOLD_TROPHIES: return Progress(id, GameStatistics.GetGoldTrophyCount(), 20);
            case Achievement.GET_30_GOLD_TROPHIES: return Progress(id, GameStatistics.GetGoldTrophyCount(), 30);
            case Achievement.GET_40_GOLD_TROPHIES: return Progress(id, GameStatistics.GetGoldTrophyCount(), 40);

            case Achievement.JUMP_8000_TIMES: return Progress(id, GameStatistics.GetTotalJumps(), 8000);
            case Achievement.COLLECT_2000_STARS: return Progress(id, GameStatistics.GetTotalStars(), 2000);

            // Achievements without a count get targetValue 0 and percent 0, or 1 once awarded.
            default: return Progress(id, 0, 0);
        }
    }

    /// <summary>
    /// Reports every awarded achievement to the online service when signed in.
    /// </summary>
    public void UpdateOnlineAchievements()
    {
        // No record of earlier reports is kept, so each call resends every awarded achievement.
        foreach (AchievementInfo achi in m_achievements)
        {
            if (achi.awarded)
            {
                ReportOnline(achi);
            }
        }
    }

    AchievementProgress Progress(Achievement id, int count, int target)
    {
        AchievementProgress progress = new AchievementProgress();
        progress.targetValue = target;
        // Caps the shown count: 45 gold trophies against a target of 40 gives currentValue 40.
        progress.currentValue = Mathf.Min(count, target);

        // The awarded flag wins over the count, so an award shows 1 even when the statistic is
        // lower.
        if (GetAchievement(id).awarded)
        {
            progress.percent = 1.0f;
        }
        else if (target > 0)
        {
            // For example, 7 of 10 gives 0.7; a target of 0 skips this and leaves percent at 0
            // instead of dividing by zero.
            progress.percent = (float)progress.currentValue / target;
        }

        return progress;
    }

    /// <summary>
    /// Levels beaten in zone 0 to 3, from the level reached: reaching level 14 means 10 beaten in
    /// zone 0 and 3 in zone 1.
    /// </summary>
    int LevelsCompletedInZone(int zone)
    {
        // With level 14 reached, zone 2 gives 14 - 1 - 20 = -7, clamped to 0; with level 1
        // reached, zone 0 gives 0.
        int completed = GameStatistics.GetLevelReached(false) - 1 - zone * LEVELS_PER_ZONE;
        return Mathf.Clamp(completed, 0, LEVELS_PER_ZONE);
    }

    void ReportOnline(AchievementInfo achi)
    {
        if (Social.localUser.authenticated)
        {
            // Reports 100 percent under the enum name; the callback only logs success, so a failed
            // report is not retried here.
            Social.ReportProgress(achi.ID.ToString(), 100.0, success =>
            {
                Debugger.Print("Achievement " + achi.ID + " reported: " + success);
            });
        }
    }

    static string AwardedKey(Achievement id)
    {
        // The key is built from the enum name, so renaming an enum member changes which saved flag
        // is read.
        return "Achievement_" + id.ToString();
    }
}
