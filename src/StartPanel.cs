/*
 * Level start panel that shows the level number, the best time and the gold, silver and bronze
 * target times. On close, it spends a life to start the level, or opens the out-of-lives panel
 * when no life can be used.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartPanel : BasePanel 
{

	public RaycastCharacterInput m_characterInput;
	public BasePanel m_outOfLivesPanel;

	public Text m_bestTimeText;
	public Text m_goldTimeText;
	public Text m_silverTimeText;
	public Text m_bronzeTimeText;
	
	public Text m_titleText;

	// Use this for initialization

	public void Start () 
	{
		m_titleText.text = "LEVEL " + LevelManagement.currentLevel;

		float time = GameStatistics.GetBestTime(LevelManagement.currentLevel);

		
		int seconds = Mathf.FloorToInt(time);

		// Times are written as minutes, seconds and hundredths, so 75.5 becomes 01:15:50; the best
		// time is shown only below 6000 seconds and is left blank otherwise.
		if(time < 6000)	
		{
			m_bestTimeText.text = "Best Time:  " + string.Format("{0:00}:{1:00}:{2:00}",seconds/60,seconds%60, (int)((time-seconds)*100));
		}
		else
		{
			m_bestTimeText.text = string.Empty;
		}


		time = GameStatistics.GetGoldTime(LevelManagement.currentLevel);
		seconds = Mathf.FloorToInt(time);
		m_goldTimeText.text = string.Format("{0:00}:{1:00}:{2:00}",seconds/60,seconds%60, (int)((time-seconds)*100));
		
		time = GameStatistics.GetSilverTime(LevelManagement.currentLevel);
		seconds = Mathf.FloorToInt(time);
		m_silverTimeText.text = string.Format("{0:00}:{1:00}:{2:00}",seconds/60,seconds%60, (int)((time-seconds)*100));
		
		time = GameStatistics.GetBronzeTime(LevelManagement.currentLevel);
		seconds = Mathf.FloorToInt(time);
		m_bronzeTimeText.text = string.Format("{0:00}:{1:00}:{2:00}",seconds/60,seconds%60, (int)((time-seconds)*100));
	}

	public void ClosePanel()
	{
		// Only when a life is spent does the level start, with character input enabled before this
		// panel closes.
		if(LivesManager.Instance.UseLives())
		{
			GameStatistics.StartLevel();
			m_characterInput.enabled = true;

			Dismiss();
		}
		else
		{
			Debug.Log("Bringing in out of lives panel");
			m_outOfLivesPanel.BringIn();
		}
	}
}
