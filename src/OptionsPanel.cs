/*
 * Options screen that, when brought in by the manager, loads the sound levels and the replay
 * setting into its controls, then writes every change straight back as sliders move or the replay
 * button is pressed. An info panel with a performance hint appears once the entry animation
 * completes, and it is dismissed along with this panel. Restoring purchases locks input and shows
 * a loading icon until IAPManager calls back.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsPanel : BasePanel 
{
	public Slider m_musicSlider;
	public Slider m_sfxSlider;

	public InfoPanel m_infoPanel;

	public Sprite m_replaysActiveSprite;
	public Sprite m_replaysInactiveSprite;

	public Image m_replayButton;
	public Text m_replayText;

	bool m_replaysActive;

	public GameObject m_mainScreen;
	public GameObject m_loadingIcon;

	public override void BringIn(bool calledByManager) 
	{
		base.BringIn(calledByManager);

		if(calledByManager)
		{	
			m_mainScreen.SetActive(true);
			m_loadingIcon.SetActive(false);
			
			m_sfxSlider.value = SoundManager.Get().m_sfxModifier;
			m_musicSlider.value = SoundManager.Get().m_musicModifier;


			// The local flag mirrors the stored setting, so that the toggle below flips from the
			// saved value.
			m_replaysActive = GameStatistics.ReplaysEnabled();

			if(m_replaysActive)
			{
				m_replayButton.sprite = m_replaysActiveSprite;
				m_replayText.text = "Replays Enabled";
			}
			else
			{
				m_replayButton.sprite = m_replaysInactiveSprite;
				m_replayText.text = "Replays Disabled";
			}
		}
	}

	public override void Dismiss(bool calledByManager)
	{	
		base.Dismiss(calledByManager);
		
		if(calledByManager)
		{
			m_infoPanel.Dismiss();
		}
	}

	public override void BringInCompleteEvent()
	{
		base.BringInCompleteEvent();

		m_infoPanel.BringIn();
		m_infoPanel.SetText("Disabling replays can help if you're having performance issues");
	}

	public void SoundSlider_Moved()
	{
		SoundManager.Get().SetSFXVolume(m_sfxSlider.value);
	}

	public void MusicSlider_Moved()
	{
		SoundManager.Get().SetMusicVolume(m_musicSlider.value);
	}

	public void ToggleReplays_Pressed()
	{
		m_replaysActive = !m_replaysActive;

		if(m_replaysActive)
		{
			m_replayButton.sprite = m_replaysActiveSprite;
			m_replayText.text = "Replays Enabled";
		}
		else
		{
			m_replayButton.sprite = m_replaysInactiveSprite;
			m_replayText.text = "Replays Disabled";
		}

		// The new setting is saved at once, with no separate confirm step.
		GameStatistics.SetReplaysEnabled(m_replaysActive);
	}

	public void RestorePurchases_Pressed()
	{
		UIManager.Instance.LockInput();
		m_loadingIcon.SetActive(true);
		m_mainScreen.SetActive(false);
		// The callback restores the screen and input whatever the result.
		IAPManager.Instance.RestorePurchases(delegate(bool result) 
		{
			m_loadingIcon.SetActive(false);
			m_mainScreen.SetActive(true);
			UIManager.Instance.UnlockInput();
		});
	}
}
