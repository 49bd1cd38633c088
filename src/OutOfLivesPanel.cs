/*
 * Panel that, while active, refreshes a countdown to the next life every 30 frames, or shows a
 * full message when no lives are queued.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfLivesPanel : BasePanel {

	public Text m_nextLifeText;

	void Update()
	{
		// Nothing is formatted while m_bActive is false.
		if(m_bActive)
		{
			if(Time.frameCount % 30 == 0)
	        {
	            if(LivesManager.Instance.m_livesQueued > 0)
	            {    
	                System.TimeSpan regenTime = LivesManager.Instance.GetNextRegenTime();
	
	                m_nextLifeText.text = "Next life in: " + string.Format("{0:00}:{1:00}",regenTime.Minutes,regenTime.Seconds);
	            }
	            else
	            {
	                m_nextLifeText.text = "Lives Full";
	            }
	        }
		}
	}
}
