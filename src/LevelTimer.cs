/*
 * Writes the level time each frame as minutes:seconds:hundredths; for example 75.437 gives
 * "01:15:43".
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class LevelTimer : MonoBehaviour
{
    private UnityEngine.UI.Text m_timerText;

    private float levelTime;
    private int seconds;

    private void Awake()
    {
        m_timerText = GetComponent<UnityEngine.UI.Text>();
    }

	private void Update ()
	{
        levelTime = GameStatistics.GetLevelTime();
        seconds = Mathf.FloorToInt(levelTime);
        m_timerText.text = string.Format("{0:00}:{1:00}:{2:00}", seconds / 60, seconds % 60, (int)((levelTime - seconds) * 100));
	}
}
