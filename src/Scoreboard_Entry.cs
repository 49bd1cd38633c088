using UnityEngine;
using UnityEngine.UI;

#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class Scoreboard_Entry : MonoBehaviour 
{
	public Text m_nameText;
	public Text m_scoreValueText;
	public Text m_ranktext;
	public int index;
	
	public RawImage m_profileImage;
	
	SocialUser m_user;
	
	[HideInInspector]public Scoreboard m_parent;

	void OnEnable()
	{
		ScoresUpdated();
		ScoreManager.ScoresUpdated += ScoresUpdated;
	}


	void OnDisable()
	{
		ScoreManager.ScoresUpdated -= ScoresUpdated;
	}
	// Use this for initialization
	void Start () 
	{
		ScoresUpdated();
	}

	void ScoresUpdated()
	{
		if(m_parent == null)
		{
			return;
		}


		SocialUser user = ScoreManager.Instance.GetScoreEntry(m_parent.m_scoreType,index);

		if(user != null)
		{
			if(m_user != user)
			{
				m_user = user;
			}

			if(m_profileImage != null)
			{
				if(SocialManager.Instance.IsLoggedIn() && !m_user.photoLoaded)
				{
					if(!m_user.photoLoading)
					{
						SocialManager.Instance.StartCoroutine(SocialManager.Instance.cLoadPhoto(m_user));
					}
					
					m_profileImage.texture = SocialManager.Instance.defaultProfileImage;
				}
				else
				{
					m_profileImage.texture = m_user.photo;
				}
			}
			
			if(m_user.scores.GetScore(m_parent.m_scoreType) != null)
			{
				m_scoreValueText.text = m_user.scores.GetScore(m_parent.m_scoreType).ToString();
				
				if(m_ranktext != null)
				{
					m_ranktext.text = (index+1).ToString();
				}
			}
			else
			{
				m_scoreValueText.text = string.Empty;

				if(m_ranktext != null)
				{
					m_ranktext.text = (index+1).ToString();
				}
			}
		}
	}
}
