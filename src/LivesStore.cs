/*
 * Store panel that fills its entry widgets from the configured products and locks UI input while a
 * rewarded video or purchase runs, swapping the purchase screen for a loading icon until the
 * purchase callback returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LivesStore : BasePanel {
	
	public LivesStoreEntry[] m_listItems;
	
	public GameObject m_purchaseScreen;
	public GameObject m_loadingIcon;

	[Serializable]
	public class StoreEntry
	{
		public bool m_isVideo;
		public MelriLio_Enums.PRODUCT_ID m_productID;
		public Sprite m_productImage;
	}

	public StoreEntry[] m_storeEntries = new StoreEntry[6];
	
	public override void BringIn(bool calledByManager) 
	{
		base.BringIn(calledByManager);
		
		if(calledByManager)
		{
			m_loadingIcon.SetActive(false);
			m_purchaseScreen.SetActive(true);

			// Entry widget i gets m_storeEntries[i], so m_storeEntries needs at least as many
			// elements as m_listItems.
			for(int i = 0; i < m_listItems.Length; ++i)
			{
				m_listItems[i].SetProduct(this,m_storeEntries[i]);
			}
		}
	}
	
	void OnEnable()
	{
		// The subscription lasts only while the panel is enabled; the input locked by WatchVideo
		// is released when the video-finished event arrives.
		Prime31.ChartboostAndroid.rewardedVideoFinishedEvent += RewardedVideoFinished;
	}

	void OnDisable()
	{
		Prime31.ChartboostAndroid.rewardedVideoFinishedEvent -= RewardedVideoFinished;
	}

	void RewardedVideoFinished(bool videoShown)
	{
		UIManager.Instance.UnlockInput();
	}

	public void WatchVideo()
	{
		UIManager.Instance.LockInput();
		Prime31.ChartboostAndroid.showRewardedVideo("None");
	}
	
	public void Purchase(MelriLio_Enums.PRODUCT_ID product)
	{
		UIManager.Instance.LockInput();
		m_purchaseScreen.SetActive(false);
		m_loadingIcon.SetActive(true);
		// The callback restores the screen and input whether or not the purchase succeeded.
		IAPManager.Instance.Purchase((int)product,delegate(bool success, MelriLio_Enums.PRODUCT_ID ID) 
		{
			UIManager.Instance.UnlockInput();
			m_purchaseScreen.SetActive(true);
			m_loadingIcon.SetActive(false);
		});
	}
}
