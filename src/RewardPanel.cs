/*
 * Panel announcing a character unlocked through an achievement: it fills in the achievement name,
 * the character name and its sprite, lets the player select that character, and shows an info
 * message once its entry animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RewardPanel : BasePanel 
{
	public Text m_panelTitleText;
	public Text m_rewardNameText;
	public Text m_achName;
    public Image m_rewardGraphic;

	Character m_reward;

	public InfoPanel m_infoPanel;

	/// <summary>
	/// This must run before ActionButtonPressed, because m_reward stays null until it is set here.
	/// </summary>
	public void SetReward(Character reward, AchievementManager.AchievementInfo achi)
	{
		m_achName.text = achi.Name.ToUpper();
		m_reward = reward;
		m_rewardNameText.text = reward.m_charName;
		m_rewardGraphic.sprite = reward.m_defaultSprite;
	}

	public void BringIn(Character reward, AchievementManager.AchievementInfo achi)
	{
		SetReward(reward,achi);

		BringIn(false);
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
		m_infoPanel.SetText("Congratulations you have unlocked a new character!");
	}

	public override void BringIn(bool calledByManager) 
	{
		base.BringIn(calledByManager);
	}

	public void ActionButtonPressed()
	{
		// After selecting the character, the map controller is told, when one exists, and the
		// panel then closes.
		CharacterManager.Instance.SelectCharacter(m_reward);
		
		if(TempMapController.Instance != null)
		{
			TempMapController.Instance.CharacterChanged();
		}

		Dismiss();
	}
}
