/*
 * Accrues come-back coin rewards from AppManager day-change events and lets the player collect
 * them through an alert. On each day change, the configured reward with the largest day threshold
 * not above the days passed adds its coins to a running total. CollectCoins shows that total; the
 * collect button plays the purchase success sound, credits CurrencyManager and resets the total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationManager : MonoBehaviour 
{
	[Serializable]
	public class ComeBackNotification
	{
		public int m_coinsGranted;
		public int m_numberOfDays = 1;
		public string m_message = "Come Back and get some coins";
		public string m_soundName = "default";
	}

	private List<int> m_cbNotifs = new List<int>();
	private List<int> m_gameNotifs = new List<int>();

	public ComeBackNotification[] m_comeBackNotifications;
	public static NotificationManager Instance;

	/// <summary>
	/// Rewards add up across several day changes until they are collected.
	/// </summary>
	private int m_coinsToCollect;

	void OnEnable()
	{
		AppManager.DayHasChanged += Handler_DayChanged;
	}

	void OnDisable()
	{
		AppManager.DayHasChanged -= Handler_DayChanged;
	}

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	public void CancelNotification(int notifID)
	{
	
	}

	public int CreateNotification(string message, DateTime fireDate)
	{
		return CreateNotification(message, fireDate, -1);
	}

	public int CreateNotification(string message, DateTime fireDate, int notifID)
	{
		return -1;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void Handler_DayChanged(DateTime today, int daysPassed)
	{
		ComeBackNotification reward = null;
		// With entries at 1, 3 and 7 days and daysPassed = 5, the 1-day entry is taken, then
		// replaced by the 3-day one, and 7 is skipped because it exceeds 5. If daysPassed is below
		// every threshold, nothing is added.
		foreach(ComeBackNotification entry in m_comeBackNotifications)
		{
			if(entry.m_numberOfDays <= daysPassed && (reward == null || entry.m_numberOfDays > reward.m_numberOfDays))
			{
				reward = entry;
			}
		}

		if(reward != null)
		{
			m_coinsToCollect += reward.m_coinsGranted;
		}
	}

	public void CollectCoins()
	{
		if(m_coinsToCollect > 0)
		{
			string[] buttons = {"Collect!", "Not Now"};
			AlertManager.Instance.ShowAlert("Congratulations", "You have " + m_coinsToCollect.ToString() + " awaiting collection!", buttons, (button) =>
			{
				// Any other button, such as "Not Now", keeps the total for a later call.
				if(button == "Collect!")
				{
					SoundManager.Get().PlaySoundEffect(IAPManager.Instance.m_purchaseSuccessSFX, false);
					CurrencyManager.Instance.AddCoins(m_coinsToCollect, true);
					m_coinsToCollect = 0;
				}
			});
		}
	}
}
