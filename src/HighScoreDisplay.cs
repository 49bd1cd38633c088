/*
 * Writes one score type of the current social player into the Text on the same object, after a
 * prefix. It refreshes in Start and on each ScoreManager.ScoresUpdated while enabled. When there
 * is no player, it shows the prefix followed by 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreDisplay : MonoBehaviour {
	public string m_prefix = string.Empty;
	public ScoreContainer.SCORE_TYPE m_scoreType;

	void OnEnable ()
	{
		ScoreManager.ScoresUpdated += ScoresUpdated;
	}
	
	void OnDisable ()
	{
		ScoreManager.ScoresUpdated -= ScoresUpdated;
	}

	// Use this for initialization
	void Start () 
	{
		ScoresUpdated();
	}
	
	void ScoresUpdated () 
	{
		if (SocialManager.Instance.GetPlayer() != null)
		{
			GetComponent<Text>().text = m_prefix+SocialManager.Instance.GetPlayer().scores.GetScore(m_scoreType).ToString();
		}
		else
		{
			GetComponent<Text>().text = m_prefix+"0";
		}
	}
}
