/*
 * Drives the level-select map. It shows trophy totals, per-level times and button states, and
 * walks the character along a PathController between level points. Start runs LoadMapSequence,
 * which blocks HUD input while it places the character and shows any character unlocks. After a
 * newly finished level, it also plays the button-path and walk animations. Levels are numbered
 * from 1, while path points and buttons are indexed from 0, so level L sits at point L - 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using static MelriLio_Enums;

using Prime31;

public class TempMapController : MonoBehaviour {
    public CanvasGroup m_hud;

    public Text m_bronzeCountText;
    public Text m_silverCountText;
    public Text m_goldCountText;

    public Text m_bronzeTimeText;
    public Text m_silverTimeText;
    public Text m_goldTimeText;

    public Text m_rankText;
    public Text m_bestTimeText;

    public Image m_achievedTrophy;
    public Text m_levelProgressText;

    public Sprite [] m_trophySprites;

    public Text m_levelText;

    public MapButton [] m_mapButtons;
    public PathController m_characterMover;
    public Animator m_characterAnimator;

    public RewardPanel m_rewardPanel;

    int m_selectedLevel;
    /// <summary>
    /// Read once by LoadMapSequence, which resets it to false at the end so later map loads take
    /// the plain path.
    /// </summary>
    public static bool newLevel = false;
    public bool m_buttonPathing = false;

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(LoadMapSequence());

        m_levelProgressText.text = GameStatistics.GetLevelReached(true).ToString() + "/"+ LevelManagement.LevelCount.ToString();

        m_bronzeCountText.text = GameStatistics.GetBronzeTrophyCount(false).ToString();
        m_silverCountText.text = GameStatistics.GetSilverTrophyCount(false).ToString();
        m_goldCountText.text = GameStatistics.GetGoldTrophyCount().ToString();
    }

    public static TempMapController Instance = null;
    void OnDestroy()
    {
        // Instance is cleared only if it still points here, so a newer controller's registration
        // survives this one being destroyed; the unload pairs with the load in Awake.
        if (Instance == this)
            Instance = null;

        CharacterManager.Instance.UnloadMapControllers();
    }

    void Awake()
    {
        Instance = this;

        CharacterManager.Instance.LoadMapControllers();
        CharacterChanged();

        SoundManager.Get().PlayMusic(SFX.GAME_MUSIC);
    }

    IEnumerator LoadMapSequence()
    {
        m_hud.interactable = false;

        // After a newly finished level the previous level is selected first, since the character
        // has not yet walked to the new one.
        if (newLevel)
        {
            SelectLevel(GameStatistics.GetLevelReached(true) - 1, false);
        }
        else
        {
            SelectLevel(GameStatistics.GetLevelReached(true), false);
        }

        yield return StartCoroutine(CheckForNewCharacterUnlocks());

        if (newLevel)
        {
            if (GameStatistics.GetLevelReached(true) > 1)
            {
                // Puts the character on the previous level's point, reached level minus 2 as a
                // 0-based index, so it can walk forward; at level 1 there is no earlier point and
                // no jump is made.
                m_characterMover.ImmediateMoveToPoint(GameStatistics.GetLevelReached(true) - 2);
            }

            // Waits for the current level's button to clear m_buttonPathing once its path has
            // filled; after the last level no button is current, so there is nothing to wait for.
            m_buttonPathing = GameStatistics.GetLevelReached(false) <= m_mapButtons.Length;
            UpdateMapButtons();
            while (m_buttonPathing)
            {
                yield return null;
            }

            // The arrival callback clears this local flag, letting the loop below resume once the
            // character stops.
            bool moving = true;

            m_characterAnimator.SetBool("isMoving", true);
            m_characterMover.SetTargetPoint(GameStatistics.GetLevelReached(true) - 1, pointReached => 
            {
                m_characterAnimator.SetBool("isMoving", false);
                moving = false;
            });

            while (moving)
            {
                yield return null;
            }
            SelectLevel(GameStatistics.GetLevelReached(true), false);
        }
        else
        {
            UpdateMapButtons();

            if (GameStatistics.GetLevelReached(true) > 1)
            {
                m_characterMover.ImmediateMoveToPoint(GameStatistics.GetLevelReached(true) - 1);
            }
            SelectLevel(GameStatistics.GetLevelReached(true), false);
        }
        
        newLevel = false;
        m_hud.interactable = true;
    }

    IEnumerator CheckForNewCharacterUnlocks()
    {
        yield return null;
        for(int i = 0; i < CharacterManager.Instance.m_characters.Length; ++i)
        {
            // A character qualifies when it is still locked, unlocks by achievement, and that
            // achievement is awarded. The loop waits until the reward panel is inactive, so
            // rewards appear one after another.
            if (CharacterManager.Instance.m_characters[i].IsLocked() &&
                CharacterManager.Instance.m_characters[i].m_unlockMethod == UnlockMethod.Achievement &&
                AchievementManager.Instance.GetAchievement(CharacterManager.Instance.m_characters[i].m_unlockAchievement).awarded)
            {
                CharacterManager.Instance.m_characters[i].Unlock(true);
                m_rewardPanel.BringIn(CharacterManager.Instance.m_characters[i], AchievementManager.Instance.GetAchievement(CharacterManager.Instance.m_characters[i].m_unlockAchievement));
                while (m_rewardPanel.IsActive())
                    yield return null;
            }
        }
    }

    IEnumerator NewLevelSequence()
    {
        yield return new WaitForSeconds(0.5f);

        m_characterAnimator.SetBool("isMoving", true);
        m_characterMover.SetTargetPoint(LevelManagement.currentLevel - 1, pointReached =>
            {
                m_characterAnimator.SetBool("isMoving", false);
            });
    }

    IEnumerator DelayedPathWalk(int lastLevel)
    {
        yield return new WaitForSeconds(1.0f);

        // Advances to the next point and wraps to 0 once past the button count. With 20 buttons,
        // 19 becomes 20 and is kept, while 20 becomes 21 and wraps to 0.
        lastLevel++;
        if (lastLevel > m_mapButtons.Length)
        {
            lastLevel = 0;
        }

        m_characterMover.SetTargetPoint(lastLevel, pointReached =>
        {
            // On arrival it restarts itself with the reached index, so the character keeps walking
            // point to point indefinitely.
            StartCoroutine(DelayedPathWalk(pointReached));
        });
    }

    public void PlayPressed()
    {
        //set level
        LevelManagement.currentLevel = m_selectedLevel;
        LoadingScene.s_nextLevel = "Game";
        Application.LoadLevel("Loading");
    }

    [ExecuteInEditMode]
    public void UpdateMapButtons()
    {
        // Levels below the reached one are marked completed. With 10 buttons and level 3 reached,
        // buttons 0 and 1 are completed, 2 is current and 3 to 9 are locked. With level 11
        // reached, the loop returns early and no button is current.
        for (int i = 1; i < GameStatistics.GetLevelReached(false); ++i)
        {
            m_mapButtons[i - 1].SetLevelNumber(i, MapButton.LevelState.Completed);

            if (i == m_mapButtons.Length)
                return;
        }

        //current
        m_mapButtons[GameStatistics.GetLevelReached(false) - 1].SetLevelNumber(GameStatistics.GetLevelReached(false), MapButton.LevelState.Current);

        for(int i = GameStatistics.GetLevelReached(false) + 1; i <= m_mapButtons.Length; ++i)
        {
            m_mapButtons[i - 1].SetLevelNumber(i, MapButton.LevelState.Locked);
        }
    }

    public void SelectLevel(int level, bool moveChar)
    {
        // m_selectedLevel starts at 0, so the first call with any level from 1 up runs; repeating
        // the selected level does nothing, not even moving the character.
        if (m_selectedLevel == level)
            return;

        m_selectedLevel = level;

        if (moveChar)
        {
            m_characterAnimator.SetBool("isMoving", true);
            m_characterMover.SetTargetPoint(level - 1, pointReached =>
                {
                    m_characterAnimator.SetBool("isMoving", false);
                });
        }

        //grab leaderboard scores
        if (Social.localUser.authenticated)
        {
            // Leaderboard IDs are zero-based, so level 1 uses LeaderboardIDs[0]; the rank text is
            // set later, when the callback arrives, from the local player's entry.
            Social.LoadScores(NativeScoreManager.LeaderboardIDs[level - 1], scores =>
                {
                    // Finds the local player's entry in the loaded scores by user ID; if there is
                    // none, the rank shows N/A.
                    UnityEngine.SocialPlatforms.IScore playerScore = System.Array.Find(scores, score => score.userID == Social.localUser.id);
                    if (playerScore != null)
                    {
                        m_rankText.text = playerScore.rank.ToString();
                        
                    }
                    else
                    {
                        m_rankText.text = "N/A";
                    }
                });
        }

        m_levelText.text = level.ToString();

        float time;
        int timeasInt;

        //player stats
        if(level < GameStatistics.GetLevelReached(false))
        {
            //best time
            time = GameStatistics.GetBestTime(level);

            timeasInt = Mathf.FloorToInt(time);

            // Times format as minutes:seconds:hundredths, so 83.456 gives 83 whole seconds and
            // (int)(0.456 * 100) = 45, shown as 01:23:45.
            m_bestTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", timeasInt / 60, timeasInt % 60, (int)((time - timeasInt) * 100));
            //trophy

            int trophyValue = GameStatistics.GetTrophyForLevel(level);

            if (trophyValue > 0)
            {
                // Trophy values index m_trophySprites from 1, with 0 meaning no trophy and a
                // hidden image.
                m_achievedTrophy.sprite = m_trophySprites[trophyValue - 1];
                m_achievedTrophy.enabled = true;
            }
            else
                m_achievedTrophy.enabled = false;
        }
        else
        {
            // Levels not yet completed get a placeholder best time and no trophy, while the target
            // times below are filled for every level.
            m_bestTimeText.text = "--:--:--";
            m_achievedTrophy.enabled = false;
        }
        //Target times
        //gold
        time = GameStatistics.GetGoldTime(level);
        timeasInt = Mathf.FloorToInt(time);

        m_goldTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", timeasInt / 60, timeasInt % 60, (int)((time - timeasInt) * 100));

        //silver
        time = GameStatistics.GetSilverTime(level);
        timeasInt = Mathf.FloorToInt(time);

        m_silverTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", timeasInt / 60, timeasInt % 60, (int)((time - timeasInt) * 100));

        //bronze
        time = GameStatistics.GetBronzeTime(level);
        timeasInt = Mathf.FloorToInt(time);

        m_bronzeTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", timeasInt / 60, timeasInt % 60, (int)((time - timeasInt) * 100));
    }

    public void CharacterChanged()
    {
        m_characterAnimator.runtimeAnimatorController = CharacterManager.Instance.GetCurrentCharacter().m_mapAnimator;
    }

	/// <summary>
	/// Opens the leaderboard UI with no sign-in check of its own, unlike SelectLevel's score
	/// loading.
	/// </summary>
	public void Leaderboard_Pressed()
	{
		// take user to Google Play Leaderboard UI
		Social.ShowLeaderboardUI();
	}
}
