/*
 * Runs the end-of-level presentation for the scene's single instance. Start places the result area
 * at the object tagged "Exit" and sizes the result panel to the screen. When play reaches the end,
 * Activate records the completion in GameStatistics, disables the follow camera and the listed
 * objects, and starts Transition. That coroutine fills in the result texts, pans the game camera
 * up and then sideways together with the UI camera, starts the fireworks and music, counts the run
 * time up, reveals the best time and drops the trophy. The remaining public methods handle the
 * buttons for continuing, reloading and watching the last recording.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelCompleteSequence : MonoBehaviour
{
	/// <summary>
	/// Kept disabled from Start until Transition shows it.
	/// </summary>
	public Canvas LevelCompletePanel;
	public GameObject m_levelCompleteArea;

    /// <summary>
    /// Each one is deactivated in Activate before the camera sequence begins.
    /// </summary>
    public GameObject[] m_objectsToDisable;

    /// <summary>
    /// When set, Start deactivates the Exit object but still places the result area at its
    /// position.
    /// </summary>
    public bool m_testMode = false;
    public CameraFollow m_cameraController;
    public Camera m_gameCamera;
    public Camera m_uiCamera;

    public GameObject m_levelCompletePanel;
    public Button m_replayButton;
    public Text m_timeText;
    public Text m_bestTimeText;
    public Text m_goldTimeText;
    public Text m_silverTimeText;
    public Text m_bronzeTimeText;
    public Text m_titleText;

    public GameObject[] fireworks;

    public SpriteRenderer m_trophyImage;
    /// <summary>
    /// Indexed by trophy type minus one, so the order must be bronze, silver, gold to match
    /// GetTrophyForTime's values 1 to 3.
    /// </summary>
    public Sprite[] m_trophySprites;
    public GameObject m_bestTimeStars;


    /// <summary>
    /// Set by the first instance in Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static LevelCompleteSequence Instance = null;



    /// <summary>
    /// Has to run after GameStatistics.LevelComplete so that GetLevelTime returns the frozen run
    /// time; Activate ensures this by calling LevelComplete before it starts Transition.
    /// Leaderboard IDs are indexed by level - 1.
    /// </summary>
    private void InitialiseScoreData()
    {
        // Title
        m_titleText.text = "LEVEL " + LevelManagement.currentLevel.ToString() + " COMPLETE";

        // Get user time
        float time = GameStatistics.GetLevelTime();

        float targetTime = GameStatistics.GetGoldTime(LevelManagement.currentLevel);
        int targetSeconds = Mathf.FloorToInt(targetTime);
        // Formats seconds as minutes:seconds:hundredths. Example: 62.5 gives 01:02:50 and 14.5
        // gives 00:14:50.
        m_goldTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", targetSeconds / 60, targetSeconds % 60, (int)((targetTime - targetSeconds) * 100));
        targetTime = GameStatistics.GetSilverTime(LevelManagement.currentLevel);
        targetSeconds = Mathf.FloorToInt(targetTime);
        m_silverTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", targetSeconds / 60, targetSeconds % 60, (int)((targetTime - targetSeconds) * 100));
        targetTime = GameStatistics.GetBronzeTime(LevelManagement.currentLevel);
        targetSeconds = Mathf.FloorToInt(targetTime);
        m_bronzeTimeText.text = string.Format("{0:00}:{1:00}:{2:00}", targetSeconds / 60, targetSeconds % 60, (int)((targetTime - targetSeconds) * 100));

        // Trophy
        int trophyType = GameStatistics.GetTrophyForTime(LevelManagement.currentLevel, time);
        
        // The trophy shown reflects this run's time, not the stored best.
        if (trophyType > 0)
        {
            // The scale grows with the height-to-width ratio and equals 1.75 at a ratio of 0.75.
            // Example: height 768 and width 1024 give 1.75; height 1080 and width 1920 give
            // 1.3125.
            float trophyScale = 1.75f * (((float)Screen.height / Screen.width) / 0.75f);

            m_trophyImage.transform.localScale = new Vector3(trophyScale, trophyScale, trophyScale);
            m_trophyImage.sprite = m_trophySprites[trophyType - 1];
        }
        else
        {
            // Just disable the trophy if it doesn't have one
            m_trophyImage.enabled = false;
        }


        // Submit leaderboard score (centiseconds)
        NativeScoreManager.Instance.SubmitScore(NativeScoreManager.LeaderboardIDs[LevelManagement.currentLevel - 1], Mathf.FloorToInt(time * 100));


    }

    void OnDestroy()
    {
        // Clears the singleton only when this object owns it, so destroying a duplicate leaves the
        // live instance registered.
        if (Instance == this)
        {
            LevelCompleteSequence.Instance = null;
        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            LevelCompleteSequence.Instance = this;
        }
        else
        {
            // The return stops a duplicate from continuing setup after it has been scheduled for
            // destruction.
            Destroy(this.gameObject);
            return;
        }

    }

    void Start()
    {
        LevelCompletePanel.enabled = false;
        m_replayButton.interactable = GameStatistics.ReplaysEnabled();

        // Without an object tagged "Exit", the result area and the panel keep their scene
        // positions.
        GameObject exit = GameObject.FindGameObjectWithTag ("Exit");

		if (exit != null) {

            if (m_testMode)
            {
                exit.SetActive(false);
            }

			m_levelCompleteArea.transform.position = exit.transform.position;
            // Places the panel where the UI camera will end up. The game camera's sideways pan
            // finishes at the exit's x plus 24, and that offset is converted to UI camera units by
            // the ratio of the two orthographic sizes. Example: UI size 5, game size 10 and the
            // exit at x 16 give an offset of 20.
            m_levelCompletePanel.transform.position = m_uiCamera.transform.position + 
                new Vector3((m_levelCompleteArea.transform.position.x + 24) * (m_uiCamera.orthographicSize / m_gameCamera.orthographicSize), 0, 0);

            RectTransform rTransform = m_levelCompletePanel.GetComponent<RectTransform>();

            // Keeps the panel's height and sets its width to match the screen's aspect ratio.
            rTransform.sizeDelta = new Vector2(rTransform.rect.height * ((float)Screen.width / Screen.height), rTransform.rect.height);
		}
    }

    /// <summary>
    /// The order matters: statistics are finalised before the coroutine reads them, and the follow
    /// camera is disabled so it does not move the camera during the scripted pans.
    /// </summary>
    public void Activate()
    {
        GameStatistics.LevelComplete();

        m_cameraController.enabled = false;

        foreach (GameObject go in m_objectsToDisable)
        {
            go.SetActive(false);
        }

        StartCoroutine(Transition());
    }

    IEnumerator Transition()
    {
        // One frame passes before the score texts are filled in, and another before the canvas is
        // enabled.
        yield return null;
        InitialiseScoreData();
        yield return null;

        LevelCompletePanel.enabled = true;

        Vector3 origin = m_gameCamera.transform.position;
        Vector3 uiOrigin = m_uiCamera.transform.position;

        Vector3 uiDistance = m_levelCompletePanel.transform.position - uiOrigin;
        uiDistance.z = 0;

        float uiCamMultiplier = (m_uiCamera.orthographicSize / m_gameCamera.orthographicSize);

        bool moving = true;
        float time = 0;

        float startValue = origin.y;
        // An orthographic camera's half-height equals orthographicSize, so this target puts the
        // camera's bottom edge 1.2 units below the result area; goalValue is an offset from the
        // starting y.
        float goalValue = (m_levelCompleteArea.transform.position.y + m_gameCamera.orthographicSize - 1.2f) - startValue;

        while (moving)
        {

            time += Time.deltaTime;
            // The vertical move gets a duration argument of 0.1, and once progress reaches 1 the
            // camera is snapped to the exact goal.
            float progress = Tweener.Tween(Tweener.Type.None, time, 0, 1, 0.1f);

            if (progress >= 1)
            {
                moving = false;
                origin.y = (startValue + goalValue);
                m_gameCamera.transform.position = origin;
            }
            else
            {
                origin.y = (startValue + goalValue * progress);
                m_gameCamera.transform.position = origin;
            }

            yield return null;

        }

        

        StartCoroutine(PlayFireworks());
        SoundManager.Get().PlayMusic(MelriLio_Enums.SFX.LEVELCOMPLETEMUSIC);


        // Only x changes: the game camera pans to the exit's x plus 24 at its current height,
        // matching the panel placement done in Start.
        Vector3 distance = new Vector3(m_levelCompleteArea.transform.position.x + 24, origin.y, origin.z) - origin;

        moving = true;
        time = 0;
        bool levelActive = true;

        while (moving)
        {
            time += Time.deltaTime;
            // Both cameras share one progress value with a duration argument of 6, so the result
            // panel and the level slide together.
            float progress = Tweener.Tween(Tweener.Type.None, time, 0, 1, 6);

            if (progress >= 1)
            {
                moving = false;
                m_gameCamera.transform.position = origin + distance;
                m_uiCamera.transform.position = uiOrigin + uiDistance;
            }
            else
            {
                // The level object is switched off once, when the pan passes 60 percent; the
                // levelActive flag prevents repeated calls.
                if (progress > 0.6f && levelActive)
                {
                    LevelManagement.Instance.GetLevelObject().SetActive(false);
                    levelActive = false;
                }

                m_gameCamera.transform.position = origin + (progress * distance);
                m_uiCamera.transform.position = uiOrigin + (progress * uiDistance);
            }

            yield return null;

        }

        float levelTime = GameStatistics.GetLevelTime();

        // The count-up takes about 40 steps of 0.05 seconds, roughly two seconds whatever the run
        // length. Example: a 55 second run advances 1.375 seconds per step. A time of zero skips
        // the loop.
        float increment = levelTime / 40;

        int seconds = 0;

        time = 0;

        // Print best time up to current time
        float bestTime = GameStatistics.GetBestTime(LevelManagement.currentLevel);
        int tBestTime = Mathf.FloorToInt(bestTime);

        bool bestTimePassed = false;

        while (time < levelTime)
        {
            SoundManager.Get().PlaySoundEffect(MelriLio_Enums.SFX.TIMECOUNT, false);
            seconds = Mathf.FloorToInt(time);
            m_timeText.text = "Your Time " + string.Format("{0:00}:{1:00}:{2:00}", seconds / 60, seconds % 60, (int)((time - seconds) * 100));

            if (!bestTimePassed)
            {
                // The best-time text counts up alongside the run time until the count passes the
                // stored best, then shows the best itself.
                if (time < bestTime)
                {
                    m_bestTimeText.text = "Best Time " + string.Format("{0:00}:{1:00}:{2:00}", seconds / 60, seconds % 60, (int)((time - seconds) * 100)); ;
                }
                else
                {
                    bestTimePassed = true;
                    m_bestTimeText.text = "Best Time " + string.Format("{0:00}:{1:00}:{2:00}", tBestTime / 60, tBestTime % 60, (int)((bestTime - tBestTime) * 100));
                }
            }

            time += increment;
            yield return new WaitForSeconds(0.05f);
        }

        // After the loop the exact time is shown, because the last counted step stops short of it.
        levelTime = GameStatistics.GetLevelTime();
        seconds = Mathf.FloorToInt(levelTime);
        m_timeText.text = "Your Time " + string.Format("{0:00}:{1:00}:{2:00}", seconds / 60, seconds % 60, (int)((levelTime - seconds) * 100));

        yield return null;

        // LevelComplete stores the run's own value as the best when it improves, so exact equality
        // means this run set or exactly matched the best time.
        if (levelTime == bestTime)
        {
            m_bestTimeText.color = new Color(0.969f, 0.733f, 0);
            m_bestTimeStars.SetActive(true);
        }

        m_bestTimeText.text = "Best Time " + string.Format("{0:00}:{1:00}:{2:00}", tBestTime / 60, tBestTime % 60, (int)((bestTime - tBestTime) * 100));

        yield return null;

        time = 0;
        distance = Vector3.zero;

        moving = true;

        // InitialiseScoreData disabled m_trophyImage when no trophy was earned, so this branch
        // follows the run's trophy tier.
        if (m_trophyImage.enabled)
        {
            SoundManager.Get().PlaySoundEffect(MelriLio_Enums.SFX.LEVELCOMPLETEJINGLE, false);

            while (moving)
            {
                time += Time.deltaTime;
                float progress = Tweener.Tween(Tweener.Type.Bounce_EaseOut, time, 0, 1, 2);

                if (progress >= 1)
                {
                    m_trophyImage.transform.localPosition = Vector3.zero;
                }
                else
                {
                    // The trophy falls from a local y of 15 to 0 using a bounce ease-out with a
                    // duration argument of 2; at progress 0.5 it sits at 7.5.
                    distance.y = 15.0f - (progress * 15);
                    m_trophyImage.transform.localPosition = distance;
                }

                yield return null;

            }
        }
        else
        {
            SoundManager.Get().PlaySoundEffect(MelriLio_Enums.SFX.LEVELCOMPLETE_NO_TROPHY, false);
        }

    }

    private IEnumerator DropTrophy()
    {

        yield break;
    }

    /// <summary>
    /// Runs alongside the sideways pan. After one second, each firework in array order gets a
    /// random colour and is activated, 0.4 to 1 seconds apart; each one needs a SpriteRenderer.
    /// </summary>
    private IEnumerator PlayFireworks()
    {
        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < fireworks.Length; i++)
        {
            SoundManager.Get().PlaySoundEffect(MelriLio_Enums.SFX.FIREWORK, false);
            fireworks[i].GetComponent<SpriteRenderer>().color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            fireworks[i].SetActive(true);
            yield return new WaitForSeconds(Random.Range(0.4f, 1.0f));
        }
    }

    public void ExitLevel()
    {


        // Hands control to LevelManagement to move on from this level.
        LevelManagement.Instance.NextLevel();
    }

    public void Replay()
    {
        // Reloads by loading the scene named "Loading".
        Application.LoadLevel("Loading");
    }

    public void PlaybackVideo()
    {

        // Plays the clip recorded between StartLevel and LevelComplete; Start makes the replay
        // button interactable only when replays are enabled.
        Everyplay.PlayLastRecording();
    }

}
