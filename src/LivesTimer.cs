/*
 * Shows the time left until the next life from LivesManager, or a full message when no lives are
 * queued, refreshing every 30 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivesTimer : MonoBehaviour 
{
	Text m_textField;

	void Awake()
	{
		m_textField = GetComponent<Text>();
	}

	// Use this for initialization
	void Start () 
    {
	    if(LivesManager.Instance.m_livesQueued > 0)
        {
            System.TimeSpan regenTime = LivesManager.Instance.GetNextRegenTime();

            // Only the Minutes and Seconds parts are shown, so a wait of 1 hour 5 minutes 3
            // seconds reads 05:03.
            m_textField.text = "NEXT LIFE: " + string.Format("{0:00}:{1:00}",regenTime.Minutes,regenTime.Seconds);
        }
        else
        {
            m_textField.text = "LIVES FULL";
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The text is rebuilt only on frames whose count divides by 30, which is twice a second at
        // 60 fps.
        if(Time.frameCount % 30 == 0)
        {
            if(LivesManager.Instance.m_livesQueued > 0)
            {    
                System.TimeSpan regenTime = LivesManager.Instance.GetNextRegenTime();

                m_textField.text = "NEXT LIFE: " + string.Format("{0:00}:{1:00}",regenTime.Minutes,regenTime.Seconds);
            }
            else
            {
                m_textField.text = "LIVES FULL";
            }
        }
	}
}
