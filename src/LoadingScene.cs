/*
 * Shows a random hint and a progress bar while loading the scene named in s_nextLevel. The
 * coroutine waits frames, updates online achievements, shows an interstitial and starts an async
 * load with activation held back. The scene activates only once the bar is full and no ad is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using static MelriLio_Enums;
using System;

public class LoadingScene : MonoBehaviour
{
    public static string s_nextLevel = "Map";

    public Slider m_progressBar;

    public Text m_hintText;
    private float m_value;

    public string[] m_hints;

    private void Start()
    {
        SoundManager.Get().PlayMusic(SFX.GAME_MUSIC);
        m_hintText.text = m_hints[UnityEngine.Random.Range(0, m_hints.Length)];
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
        StartCoroutine(LoadAfterDelay());
    }

    private IEnumerator LoadAfterDelay()
    {
        yield return null;

        AchievementManager.Instance.UpdateOnlineAchievements();

        yield return null;

        AdvertisementsInterface.Instance.ShowInterstitial();

        AsyncOperation async = Application.LoadLevelAsync(s_nextLevel);
        async.allowSceneActivation = false;

        // With activation held back, Unity's progress stops at 0.9; the bar creeps toward it by
        // 0.01 per frame.
        while (async.progress < 0.9f)
        {
            if (m_value < async.progress)
                m_value += 0.01f;

            m_progressBar.value = m_value;
            yield return null;
        }
		
		yield return new WaitForSeconds(0.6f);

        // Fills the rest in 0.01 steps, so from 0.5 it takes about 50 frames.
        while (m_value < 1)
        {
            m_value += 0.01f;
            m_progressBar.value = m_value;
            yield return null;
        }


        while (AdvertisementsInterface.Instance.IsAdActive())
            yield return null;

        async.allowSceneActivation = true;
    }
}
