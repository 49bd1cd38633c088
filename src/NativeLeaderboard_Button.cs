/*
 * Button that shows its Google graphic once awake and opens the platform leaderboard UI through
 * Social when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeLeaderboard_Button : MonoBehaviour 
{
	public Sprite m_iosGraphic;
	public Sprite m_googleGraphic;
	public Sprite m_amazonGraphic;
	
	Image m_button;

	void Awake()
	{
		m_button = GetComponent<Image>();

		m_button.sprite = m_googleGraphic;
	}

	public void Pressed()
	{
		Social.ShowLeaderboardUI();
	}
}
