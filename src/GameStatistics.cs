/*
 * Tracks one level run and the player's saved progress as static state that every caller shares. A
 * run starts with StartLevel and ends through PlayerDied or LevelComplete. Both endings freeze the
 * elapsed time, write the jump and star totals to PlayerPrefs and, when replays are enabled, stop
 * the recording. Gameplay code reports jumps, turns and stars while the run is in progress.
 * Per-level best times and trophy tiers are kept in two arrays that InitialiseScoreAndTrophyCount
 * loads lazily from PlayerPrefs, and each getter that touches them calls it first. A tier comes
 * from comparing a time against three per-level thresholds, and changes in tier counts unlock
 * achievements.
 */
using System;
using UnityEngine;
using static MelriLio_Enums;

public static class GameStatistics
{
	/// <summary>
	/// Time.time recorded at StartLevel; GetLevelTime subtracts it and the accumulated pause time
	/// from the current time.
	/// </summary>
	private static float m_levelStartTime;
	/// <summary>
	/// Elapsed time frozen when a run ends by death or completion, so the result screen reads a
	/// fixed value once the clock is no longer live.
	/// </summary>
	private static float m_finalLevelTime;
	/// <summary>
	/// Total seconds spent paused in this run; ResumeGame adds to it and ResetData clears it.
	/// </summary>
	private static float m_pauseTime;
	/// <summary>
	/// Time.time at the most recent PauseGame; ResumeGame measures the pause from here.
	/// </summary>
	private static float m_pauseStartTime;
	
	/// <summary>
	/// Starts true, is cleared only by PlayerDied, and ResetData sets it back to true.
	/// </summary>
	private static bool m_playerAlive = true;
	private static bool m_levelComplete = false;
	private static bool m_gameStarted = false;
	private static bool m_gamePaused = false;
	private static bool m_newBestTime = false;

    /// <summary>
    /// Highest unlocked level number, 1-based, loaded from the "LevelReached" key. It can reach
    /// LevelManagement.LevelCount + 1 after the last level is completed, which is why
    /// GetLevelReached offers a cap.
    /// </summary>
    private static int m_levelReached = 1;
    /// <summary>
    /// Stays true until InitialiseScoreAndTrophyCount reads the saved "ReplaysEnabled" setting, so
    /// StartLevel may record before any initialising getter has run.
    /// </summary>
    private static bool m_replaysEnabled = true;

    /// <summary>
    /// Per-run counters cleared by ResetData; LevelComplete uses the turn count to decide the
    /// no-turning achievement.
    /// </summary>
    private static int m_jumpCount = 0;
    private static int m_turnCount = 0;

    /// <summary>
    /// Lifetime totals loaded from PlayerPrefs on initialisation and written back only when a run
    /// ends by death or completion.
    /// </summary>
    private static int m_totalJumps = 0;
    private static int m_totalStars = 0;

    public static bool HasLevelStarted()
    {
        return m_gameStarted;
    }

    public static bool IsLevelComplete()
    {
        return m_levelComplete;
    }

    public static bool IsPlayerAlive()
    {
        return m_playerAlive;
    }

    public static bool ReplaysEnabled()
    {
        return m_replaysEnabled;
    }
    /// <summary>
    /// Keeps the in-memory flag and the saved "ReplaysEnabled" key (1 or 0) in step;
    /// InitialiseScoreAndTrophyCount reads the same key with 1 as the default.
    /// </summary>
    public static void SetReplaysEnabled(bool newState)
    {
        m_replaysEnabled = newState;

        if (m_replaysEnabled)
        {
            PlayerPrefs.SetInt("ReplaysEnabled", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ReplaysEnabled", 0);
        }

    }

    /// <summary>
    /// Resets per-run state first and then stamps the start time; because ResetData clears
    /// m_gameStarted, setting it true has to come after the reset.
    /// </summary>
    public static void StartLevel()
    {
        ResetData();

        m_levelStartTime = Time.time;
        m_gameStarted = true;

        // Recording starts only when replays are enabled, and both run endings check the same flag
        // before stopping it.
        if (m_replaysEnabled)
        {
            Everyplay.StartRecording();
        }
    }

    public static void PlayerDied()
    {
        PlayerPrefs.SetInt("JumpCount", m_totalJumps);
        PlayerPrefs.SetInt("StarCount", m_totalStars);

        // The elapsed time has to be captured while m_gameStarted is still true; once it is
        // cleared, GetLevelTime returns the stored value instead of the live clock.
        m_finalLevelTime = GetLevelTime();
        m_gameStarted = false;
        m_playerAlive = false;

        if (m_replaysEnabled)
        {
            Everyplay.StopRecording();
        }
    }

    /// <summary>
    /// Ends a run at the exit and applies the completion rewards: achievements, level unlocking,
    /// the level leaderboard score and a possible new best time. LevelCompleteSequence.Activate
    /// calls it before the result screen reads any times.
    /// </summary>
    public static void LevelComplete()
    {
        // Stop the everyplay recording
        if (m_replaysEnabled)
        {
            Everyplay.StopRecording();
        }

        PlayerPrefs.SetInt("JumpCount", m_totalJumps);
        PlayerPrefs.SetInt("StarCount", m_totalStars);


        AchievementManager.Instance.AchievementCompleted(Achievement.COMPLETE_A_LEVEL);

        // Only finishing the highest unlocked level advances progress; replaying an earlier level
        // skips the unlock, the zone achievements and the level score. The switch runs before the
        // increment, so case 10 means level 10 itself was just completed.
        if (LevelManagement.currentLevel == m_levelReached)
        {

            switch (m_levelReached)
            {
                case 10:
                    AchievementManager.Instance.AchievementCompleted(Achievement.COMPLETE_FIRST_ZONE);
                    break;
                case 20:
                    AchievementManager.Instance.AchievementCompleted(Achievement.COMPLETE_SECOND_ZONE);
                    break;
                case 30:
                    AchievementManager.Instance.AchievementCompleted(Achievement.COMPLETE_THIRD_ZONE);
                    break;
                case 40:
                    AchievementManager.Instance.AchievementCompleted(Achievement.COMPLETE_FOURTH_ZONE);
                    break;
                default:
                    break;
            }

            // Example: completing level 7 while m_levelReached is 7 makes it 8 and saves 8.
            m_levelReached++;
            TempMapController.newLevel = true;
            PlayerPrefs.SetInt("LevelReached", m_levelReached);

            ScoreContainer playerScores = SocialManager.Instance.GetPlayer().scores;
            // Submits the capped unlock count, so after the last level the score stays at
            // LevelManagement.LevelCount rather than one past it.
            playerScores.SetScore(ScoreContainer.SCORE_TYPE.LEVEL, GetLevelReached(true), playerScores.IsHighScore(ScoreContainer.SCORE_TYPE.LEVEL, GetLevelReached(true)));
            playerScores.SubmitScore(ScoreContainer.SCORE_TYPE.LEVEL);
        }

        // m_turnCount is zero only if PlayerTurned was never called since the last ResetData.
        if (m_turnCount == 0)
        {
            AchievementManager.Instance.AchievementCompleted(Achievement.COMPLETE_WITHOUT_TURNING);
        }

        // Captured before m_gameStarted is cleared, for the same reason as in PlayerDied.
        m_finalLevelTime = GetLevelTime();

        // Unplayed levels load with a best time of 6000, so any first completion faster than that
        // becomes the best time; an equal time does not count as a new best.
        if (m_finalLevelTime < GetBestTime(LevelManagement.currentLevel))
        {
            SetBestTime(LevelManagement.currentLevel, m_finalLevelTime);
        }


        // With m_levelComplete set, GetLevelTime keeps returning m_finalLevelTime for the result
        // screen.
        m_gameStarted = false;
        m_levelComplete = true;
    }

    /// <summary>
    /// Loads saved progress first if needed. Example with LevelCount 40: a stored 41 is returned as
    /// 40 when capped and as 41 otherwise.
    /// </summary>
    public static int GetLevelReached(bool capAtLevelCount)
    {
        if (!m_bScoresInitialised)
        {
            InitialiseScoreAndTrophyCount();
        }

        if (capAtLevelCount && m_levelReached > LevelManagement.LevelCount)
        {
            return LevelManagement.LevelCount;
        }

        return m_levelReached;
    }

    /// <summary>
    /// While a run is in progress the time is live: a start at 10 s, a current Time.time of 70 s
    /// and 5 s of pauses give 55. After death or completion it returns the frozen time, and before
    /// any run it returns 0.
    /// </summary>
    public static float GetLevelTime()
    {
        if (m_gameStarted)
            return Time.time - m_levelStartTime - m_pauseTime;
        else if (m_levelComplete || !m_playerAlive) 
            return m_finalLevelTime;

        return 0;
    }

    /// <summary>
    /// level is 1-based and must lie between 1 and LevelManagement.LevelCount, because it indexes
    /// m_scores directly; a value outside that range throws.
    /// </summary>
    public static float GetBestTime(int level)
    {
        if (!m_bScoresInitialised)
        {
            InitialiseScoreAndTrophyCount();
        }

        return m_scores[level - 1];
    }

    /// <summary>
    /// Both arrays hold one entry per level at index level - 1 and are sized to
    /// LevelManagement.LevelCount on first initialisation; m_trophies holds 0 to 3 as returned by
    /// GetTrophyForTime.
    /// </summary>
    private static float[] m_scores;
    private static int[] m_trophies;

    /// <summary>
    /// Guards the one-time load of the arrays and m_levelReached; each getter that reads them
    /// checks it first.
    /// </summary>
    private static bool m_bScoresInitialised = false;

    /// <summary>
    /// Called only when a time beats the stored best. It records the time and recomputes the tier,
    /// and it re-evaluates the count-based trophy achievements only when the tier changed. The time
    /// is then written to PlayerPrefs and saved at once.
    /// </summary>
    private static void SetBestTime(int level, float time)
    {
        if (!m_bScoresInitialised)
        {
            InitialiseScoreAndTrophyCount();
        }

        m_newBestTime = true;

        m_scores[level - 1] = time;

        int newTrophy = GetTrophyForTime(level, time);

        if (m_trophies[level - 1] != newTrophy)
        {
            m_trophies[level - 1] = newTrophy;

            // The silver and bronze counts include better tiers, so a gold also counts toward the
            // silver and bronze thresholds. Example: 12 golds and 3 silvers give a silver count of
            // 15 and a bronze count of at least 15, which reaches the 10-trophy achievement of all
            // three colours.
            int goldTrophyCount = GetGoldTrophyCount();
            int silverTrophyCount = GetSilverTrophyCount(true);
            int bronzeTrophyCount = GetBronzeTrophyCount(true);

            // Get a bronze trophy
            if (bronzeTrophyCount >= 1)
            {
                // The thresholds are nested, so each time any level's tier changes, every
                // threshold already reached for a colour is reported again.
                AchievementManager.Instance.AchievementCompleted(Achievement.GET_A_BRONZE_TROPHY);

                // Get 10 bronze trophies
                if (bronzeTrophyCount >= 10)
                {
                    AchievementManager.Instance.AchievementCompleted(Achievement.GET_10_BRONZE_TROPHIES);

                    // Get 20 bronze trophies
                    if (bronzeTrophyCount >= 20)
                    {
                        AchievementManager.Instance.AchievementCompleted(Achievement.GET_20_BRONZE_TROPHIES);

                        // Get 30 bronze trophies
                        if (bronzeTrophyCount >= 30)
                        {
                            AchievementManager.Instance.AchievementCompleted(Achievement.GET_30_BRONZE_TROPHIES);

                            // Get 40 bronze trophies
                            if (bronzeTrophyCount >= 40)
                            {
                                AchievementManager.Instance.AchievementCompleted(Achievement.GET_40_BRONZE_TROPHIES);

                            }

                        }

                    }

                }

            }

            // Get a silver trophy
            if (silverTrophyCount >= 1)
            {
                AchievementManager.Instance.AchievementCompleted(Achievement.GET_A_SILVER_TROPHY);

                // Get 10 silver trophies
                if (silverTrophyCount >= 10)
                {
                    AchievementManager.Instance.AchievementCompleted(Achievement.GET_10_SILVER_TROPHIES);

                    // Get 20 silver trophies
                    if (silverTrophyCount >= 20)
                    {
                        AchievementManager.Instance.AchievementCompleted(Achievement.GET_20_SILVER_TROPHIES);

                        // Get 30 silver trophies
                        if (silverTrophyCount >= 30)
                        {
                            AchievementManager.Instance.AchievementCompleted(Achievement.GET_30_SILVER_TROPHIES);

                            // Get 40 silver trophies
                            if (silverTrophyCount >= 40)
                            {
                                AchievementManager.Instance.AchievementCompleted(Achievement.GET_40_SILVER_TROPHIES);

                            }
                        }
                    }
                }
            }

            // Get a gold trophy
            if (goldTrophyCount >= 1)
            {
                AchievementManager.Instance.AchievementCompleted(Achievement.GET_A_GOLD_TROPHY);

                // Get 10 gold trophies
                if (goldTrophyCount >= 10)
                {
                    AchievementManager.Instance.AchievementCompleted(Achievement.GET_10_GOLD_TROPHIES);

                    // Get 20 gold trophies
                    if (goldTrophyCount >= 20)
                    {
                        AchievementManager.Instance.AchievementCompleted(Achievement.GET_20_GOLD_TROPHIES);
                        
                        // Get 30 gold trophies
                        if (goldTrophyCount >= 30)
                        {
                            AchievementManager.Instance.AchievementCompleted(Achievement.GET_30_GOLD_TROPHIES);

                            // Get 40 gold trophies
                            if (goldTrophyCount >= 40)
                            {
                                AchievementManager.Instance.AchievementCompleted(Achievement.GET_40_GOLD_TROPHIES);

                            }
                        }
                    }
                }
            }
        }

        // This check runs on every new best, even without a tier change, so improving a level that
        // is already gold can still earn it. Example for level 1 (gold 14.5): a time of 9 is 5.5
        // faster and qualifies; 9.5 is exactly 5 faster and does not.
        if (newTrophy == 3 && GetGoldTime(level) - time > 5.0f)
        {
            AchievementManager.Instance.AchievementCompleted(Achievement.COMPLETE_5_SECONDS_FASTER_THAN_GOLD);
        }

        // The key format "Level_<n>_Time" matches the one read back in
        // InitialiseScoreAndTrophyCount.
        PlayerPrefs.SetFloat("Level_" + level.ToString() + "_Time", time);
        PlayerPrefs.Save();
    }

    public static void PlayerQuit()
    {
    }

    /// <summary>
    /// Pause and resume have to alternate: ResumeGame adds the time since the last PauseGame to
    /// m_pauseTime, which GetLevelTime subtracts. Example: pausing at 30 s and resuming at 42 s
    /// adds 12 s.
    /// </summary>
    private static void PauseGame()
    {
        m_gamePaused = true;
        m_pauseStartTime = Time.time;
        if (OnPauseEvent != null)
            OnPauseEvent();
    }

    private static void ResumeGame()
    {
        m_gamePaused = false;
        m_pauseTime += Time.time - m_pauseStartTime;

        if (OnResumeEvent != null)
            OnResumeEvent();
    }

    /// <summary>
    /// Optional listeners; each is invoked only when it is non-null, so no subscriber is required.
    /// </summary>
    public static Action OnPauseEvent;
    public static Action OnResumeEvent;

    public static void PlayerJumped()
    {
        m_jumpCount++;
        m_totalJumps++;

        // Fires only on the call where the lifetime total becomes exactly 8000; later jumps do not
        // report it again.
        if (m_totalJumps == 8000)
        {
            AchievementManager.Instance.AchievementCompleted(Achievement.JUMP_8000_TIMES);

        }
    }

    public static void PlayerTurned()
    {
        m_turnCount++;
    }

    public static void GotStars(int quantity)
    {
        m_totalStars += quantity;

        // Unlike the jump check, this uses a threshold, so every call after the total reaches 2000
        // reports the achievement again.
        if (m_totalStars >= 2000)
        {
            AchievementManager.Instance.AchievementCompleted(Achievement.COLLECT_2000_STARS);

        }
    }

    public static int GetTotalStars()
    {
        return m_totalStars;
    }

    public static int GetTotalJumps()
    {
        return m_totalJumps;
    }

    /// <summary>
    /// Clears per-run state only; lifetime totals, best times, trophies and m_levelReached are
    /// untouched. m_pauseStartTime and m_finalLevelTime keep their old values, and both are written
    /// again before they are next read when calls follow the expected order.
    /// </summary>
    private static void ResetData()
    {
        m_jumpCount = 0;
        m_turnCount = 0;
        m_levelStartTime = 0;
        m_pauseTime = 0;
        

        m_levelComplete = false;
        m_gameStarted = false;
        m_gamePaused = false;
        m_playerAlive = true;
        m_newBestTime = false;
    }

    /// <summary>
    /// Resets per-run state without starting the clock, so HasLevelStarted stays false until
    /// StartLevel.
    /// </summary>
    public static void LevelLoaded()
    {
        ResetData();
    }

    /// <summary>
    /// Gold thresholds per level, in seconds; any level outside 1 to 40 gets 100. For each level,
    /// gold must not exceed silver and silver must not exceed bronze, or GetTrophyForTime's bronze,
    /// silver, gold test order leaves some tiers unreachable.
    /// </summary>
    public static float GetGoldTime(int level)
    {
        switch (level)
        {
		case 1 : return 14.5f;
		case 2 : return 28f;
		case 3 : return 37f;
		case 4 : return 33f;
		case 5 : return 32f;
		case 6 : return 36f;
		case 7 : return 44f;
		case 8 : return 37f;
		case 9 : return 42f;
		case 10 : return 42f;
		case 11 : return 37f;
		case 12 : return 58f;
		case 13 : return 30f;
		case 14 : return 60f;
		case 15 : return 56f;
		case 16 : return 56f;
		case 17 : return 56f;
		case 18 : return 50f;
		case 19 : return 62.5f;
		case 20 : return 64f;
		case 21 : return 50f;
		case 22 : return 52f;
		case 23 : return 45.5f;
		case 24 : return 54f;
		case 25 : return 52.5f;
		case 26 : return 48f;
		case 27 : return 60f;
		case 28 : return 70f;
		case 29 : return 56f;
		case 30 : return 57f;
		case 31 : return 36.5f;
		case 32 : return 50f;
		case 33 : return 54f;
		case 34 : return 46f;
		case 35 : return 52f;
		case 36 : return 54f;
		case 37 : return 50f;
		case 38 : return 42f;
		case 39 : return 60f;
		case 40 : return 72f;
        default: return 100f;
        }

    }

    /// <summary>
    /// Silver thresholds, with the same level range and the same default of 100 as GetGoldTime.
    /// </summary>
    public static float GetSilverTime(int level)
    {
        switch (level)
        {
		case 1 : return 18f;
		case 2 : return 35f;
		case 3 : return 46.5f;
		case 4 : return 41.5f;
		case 5 : return 40f;
		case 6 : return 45f;
		case 7 : return 55f;
		case 8 : return 46.5f;
		case 9 : return 52.5f;
		case 10 : return 52.5f;
		case 11 : return 46.5f;
		case 12 : return 72.5f;
		case 13 : return 37.5f;
		case 14 : return 75f;
		case 15 : return 70f;
		case 16 : return 70f;
		case 17 : return 70f;
		case 18 : return 62.5f;
		case 19 : return 78f;
		case 20 : return 80f;
		case 21 : return 62.5f;
		case 22 : return 65f;
		case 23 : return 57f;
		case 24 : return 67.5f;
		case 25 : return 65.5f;
		case 26 : return 60f;
		case 27 : return 75f;
		case 28 : return 87.5f;
		case 29 : return 70f;
		case 30 : return 71.5f;
		case 31 : return 45.5f;
		case 32 : return 62.5f;
		case 33 : return 67.5f;
		case 34 : return 57.5f;
		case 35 : return 65f;
		case 36 : return 67.5f;
		case 37 : return 62.5f;
		case 38 : return 52.5f;
		case 39 : return 75f;
		case 40 : return 90f;
		default: return 100f;
        }


    }

    /// <summary>
    /// Bronze thresholds; a time above this earns no trophy. All three defaults are 100, so a level
    /// outside the tables gives gold for a time of 100 or less and nothing above it.
    /// </summary>
    public static float GetBronzeTime(int level)
    {
        switch (level)
        {
		case 1 : return 23f;
		case 2 : return 45f;
		case 3 : return 59f;
		case 4 : return 53f;
		case 5 : return 51f;
		case 6 : return 57.5f;
		case 7 : return 70.5f;
		case 8 : return 59f;
		case 9 : return 67f;
		case 10 : return 67f;
		case 11 : return 59f;
		case 12 : return 93f;
		case 13 : return 48f;
		case 14 : return 96f;
		case 15 : return 89.5f;
		case 16 : return 89.5f;
		case 17 : return 89.5f;
		case 18 : return 80f;
		case 19 : return 100f;
		case 20 : return 102.5f;
		case 21 : return 80f;
		case 22 : return 83f;
		case 23 : return 73f;
		case 24 : return 86.5f;
		case 25 : return 84f;
		case 26 : return 77f;
		case 27 : return 96f;
		case 28 : return 112f;
		case 29 : return 89.5f;
		case 30 : return 91f;
		case 31 : return 58.5f;
		case 32 : return 80f;
		case 33 : return 86.5f;
		case 34 : return 73.5f;
		case 35 : return 83f;
		case 36 : return 86.5f;
		case 37 : return 80f;
		case 38 : return 67f;
		case 39 : return 96f;
		case 40 : return 115f;
        default: return 100f;
        }

    }

    /// <summary>
    /// Returns trophy type: 0 = none, 1 = bronze, 2 = silver, 3 = gold
    /// </summary>
    public static int GetTrophyForLevel(int level)
    {
        if (!m_bScoresInitialised)
        {
            InitialiseScoreAndTrophyCount();
        }

        // Returns the tier stored for the best time, not for the latest run; level is 1-based and
        // must fall within the array.
        return m_trophies[level - 1];
    }

    /// <summary>
    /// Returns trophy type: 0 = none, 1 = bronze, 2 = silver, 3 = gold
    /// </summary>
    public static int GetTrophyForTime(int level, float time)
    {
        // The tests are strict, so a time equal to a threshold earns the better tier. Example for
        // level 1 (bronze 23, silver 18, gold 14.5): 23.1 gives none, 23 and 20 give bronze, 18
        // gives silver and 14.5 gives gold.
        if (time > GetBronzeTime(level))
        {
            return 0;
        }
        else if (time > GetSilverTime(level))
        {
            return 1;
        }
        else if (time > GetGoldTime(level))
        {
            return 2;
        }
        
        return 3;
    }

    /// <summary>
    /// The replay flag and the lifetime totals are re-read from PlayerPrefs on every call, while
    /// the arrays and m_levelReached are loaded only once.
    /// </summary>
    public static void InitialiseScoreAndTrophyCount()
    {
        m_replaysEnabled = PlayerPrefs.GetInt("ReplaysEnabled", 1) == 1;
        m_totalJumps = PlayerPrefs.GetInt("JumpCount", 0);
        m_totalStars = PlayerPrefs.GetInt("StarCount", 0);

        if (!m_bScoresInitialised)
        {
            m_levelReached = PlayerPrefs.GetInt("LevelReached", 1);

            m_scores = new float[LevelManagement.LevelCount];
            m_trophies = new int[LevelManagement.LevelCount];

            m_bScoresInitialised = true;

            for (int i = 1; i <= LevelManagement.LevelCount; i++)
            {
                // A missing key yields 6000, which is above every bronze threshold including the
                // default 100, so an unplayed level starts with no trophy. The tier chain below
                // repeats GetTrophyForTime's comparisons.
                m_scores[i - 1] = PlayerPrefs.GetFloat("Level_" + i.ToString() + "_Time", (6000.0f));

                if (m_scores[i - 1] > GetBronzeTime(i))
                {
                    m_trophies[i - 1] = 0;
                }
                else if (m_scores[i - 1] > GetSilverTime(i))
                {
                    m_trophies[i - 1] = 1;
                }
                else if (m_scores[i - 1] > GetGoldTime(i))
                {
                    m_trophies[i - 1] = 2;
                }
                else
                {
                    m_trophies[i - 1] = 3;
                }
            }
        }
    }

    /// <summary>
    /// With includeBetter set, silver and gold levels count too; without it, only levels whose best
    /// tier is exactly bronze count.
    /// </summary>
    public static int GetBronzeTrophyCount(bool includeBetter)
    {
        int count = 0;

        if (!m_bScoresInitialised)
        {
            InitialiseScoreAndTrophyCount();
        }

        if (includeBetter)
        {
            for (int i = 0; i < m_trophies.Length; i++)
            {
                if (m_trophies[i] >= 1)
                {
                    count++;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_trophies.Length; i++)
            {
                if (m_trophies[i] == 1)
                {
                    count++;
                }
            }

        }


        return count;
    }

    /// <summary>
    /// Follows the same rule as the bronze count, counting tier 2 and above, or exactly 2.
    /// </summary>
    public static int GetSilverTrophyCount(bool includeBetter)
    {
        int count = 0;

        if (!m_bScoresInitialised)
        {
            InitialiseScoreAndTrophyCount();
        }

        if (includeBetter)
        {
            for (int i = 0; i < m_trophies.Length; i++)
            {
                if (m_trophies[i] >= 2)
                {
                    count++;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_trophies.Length; i++)
            {
                if (m_trophies[i] == 2)
                {
                    count++;
                }
            }

        }


        return count;
    }

    /// <summary>
    /// Gold is the top tier, so there is no includeBetter option.
    /// </summary>
    public static int GetGoldTrophyCount()
    {
        int count = 0;

        if (!m_bScoresInitialised)
        {
            InitialiseScoreAndTrophyCount();
        }

        for (int i = 0; i < m_trophies.Length; i++)
        {
            if (m_trophies[i] == 3)
            {
                count++;
            }
        }

        return count;
    }

}
