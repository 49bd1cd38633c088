/*
 * Wraps the Unibill store in a persistent singleton. Awake keeps one instance and restores from
 * PlayerPrefs whether a purchase was ever made and when. Start initialises Unibill and copies its
 * purchasable items into a list whose positions double as PRODUCT_ID values. Purchase stores one
 * result callback, marks a transaction in progress and starts the store purchase. The Unibill
 * completion and failure handlers clear that flag, map the item back to its list position and call
 * the callback; a completed purchase also goes to PurchaseHandler and is recorded in PlayerPrefs.
 * Restores work the same way with a separate callback.
 */
using System;
using Unibill;
using System.Collections.Generic;
using UnityEngine;

public partial class IAPManager : MonoBehaviour
{
	static public IAPManager Instance = null;

	public static bool m_productsLoaded;
	private bool m_productsLoading;
	private	bool m_transactionLoading;
	private DateTime m_lastTransactionDate;
	/// <summary>
	/// Only one pending callback is held, so a second Purchase call replaces it and only the latest
	/// caller hears the outcome.
	/// </summary>
	private Action<bool, MelriLio_Enums.PRODUCT_ID> TransactionResult;

	public string[] m_productIdentifiers = new string[0];
	public MelriLio_Enums.SFX m_purchaseSuccessSFX = MelriLio_Enums.SFX.COUNT;
	public string m_googlePlayKey = string.Empty;

	/// <summary>
	/// Filled in Start. Position i is cast to PRODUCT_ID i, so the casts rely on Unibill listing
	/// items in enum order.
	/// </summary>
	private List<PurchasableItem> m_products;
	/// <summary>
	/// Loaded from PlayerPrefs as 0 or 1, and any positive value counts as having purchased.
	/// </summary>
	private int m_playerPurchasedBefore;
	private Action<bool> RestorePurchaseCallback;

	public bool HasPlayerMadePurchase()
	{
		if(m_playerPurchasedBefore > 0)
			return true;

		return false;
	}

	public DateTime GetLastTransactionDate()
	{
		return m_lastTransactionDate;
	}

	public bool IsProcessingTransaction()
	{
		return m_transactionLoading;
	}

	public bool IsLoadingProducts()
	{
		return m_productsLoading;
	}

	public bool AreProductsLoaded()
	{
		return m_productsLoaded;
	}

	void Awake()
	{
		// A second copy destroys itself, which keeps the persistent first instance and its stored
		// state.
		if(Instance != null && Instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;

			m_playerPurchasedBefore = PlayerPrefs.GetInt("HasMadePurchase", 0);
			// DateTime.Parse uses the current culture, so the saved string has to parse back from
			// the ToString format written after a purchase. With nothing saved, a fixed default
			// date string is parsed.
			m_lastTransactionDate = DateTime.Parse(PlayerPrefs.GetString("LastTransactionDate", "01/01/2000"));
		}
	}

	void Start ()
	{
		Unibiller.Initialise(null);
		// GetProduct, GetProductCount and Purchase read this list and fail on null if called
		// before Start has run.
		m_products = new List<PurchasableItem>(Unibiller.AllPurchasableItems);
	}

	public static string RemoveCommas(string inString)
	{
		string outString = inString;

		// Walks backward so removing a character never shifts an index not yet visited. For
		// example, "1,234,567" becomes "1234567".
		for(int i = outString.Length - 1; i >= 0; i--)
		{
			if(outString[i] == ',')
			{
				outString = outString.Remove(i, 1);
			}
		}

		return outString;
	}

	public int GetProductCount()
	{
		return m_products.Count;
	}

	void OnEnable()
	{
		// Listen to all events for illustration purposes
		Unibiller.onBillerReady += Unibiller_onBillerReady;
		Unibiller.onPurchaseCompleteEvent += Unibiller_onPurchaseCompleteEvent;
		Unibiller.onPurchaseDeferred += Unibiller_onPurchaseDeferred;
		Unibiller.onPurchaseFailed += Unibiller_onPurchaseFailed;
		Unibiller.onPurchaseRefunded += Unibiller_onPurchaseRefunded;
		Unibiller.onTransactionsRestored += Unibiller_onTransactionsRestored;
	}

	void OnDisable()
	{
		// Remove all event handlers
		Unibiller.onBillerReady -= Unibiller_onBillerReady;
		Unibiller.onPurchaseCompleteEvent -= Unibiller_onPurchaseCompleteEvent;
		Unibiller.onPurchaseDeferred -= Unibiller_onPurchaseDeferred;
		Unibiller.onPurchaseFailed -= Unibiller_onPurchaseFailed;
		Unibiller.onPurchaseRefunded -= Unibiller_onPurchaseRefunded;
		Unibiller.onTransactionsRestored -= Unibiller_onTransactionsRestored;

	}

	private void Unibiller_onTransactionsRestored (bool obj)
	{
		//restore has finished
		Debugger.Print("Restore succeeded =  " + obj);

		//if a callback is linked to restore purchases, call it
		if(RestorePurchaseCallback != null)
		{
			// The restore result is passed on as is. The callback stays stored, so it fires again
			// on a later restore.
			RestorePurchaseCallback(obj);
		}
	}

	private void Unibiller_onPurchaseFailed (Unibill.PurchaseFailedEvent evt)
	{
		//failed to purchase transaction
		AlertManager.Instance.ShowAlert("Purchase Failed", "An error occurred while processing your transaction. Please try again later", new string[]{"Ok"});
		m_transactionLoading = false;

		if(TransactionResult != null)
		{
			// Maps the failed item back to its list position, using the same position-to-enum
			// convention as Purchase.
			TransactionResult(false, (MelriLio_Enums.PRODUCT_ID)m_products.IndexOf(evt.PurchasedItem));
		}
	}

	private void Unibiller_onPurchaseCompleteEvent (Unibill.PurchaseEvent obj)
	{
		//purchase completed
		Debugger.Print("Purchase Successful");
		m_transactionLoading = false;

		// The position is the PRODUCT_ID that both PurchaseHandler and the stored callback
		// receive.
		int productIndex = m_products.IndexOf(obj.PurchasedItem);

		//process the purchase
		PurchaseHandler.ProcessPurchase((MelriLio_Enums.PRODUCT_ID)productIndex);

		if(TransactionResult != null)
		{
			TransactionResult(true, (MelriLio_Enums.PRODUCT_ID)productIndex);
		}

		//store that the player made a purchase
		m_playerPurchasedBefore = 1;
		m_lastTransactionDate = AppManager.Instance.GetSyncTime();
		PlayerPrefs.SetString("LastTransactionDate", m_lastTransactionDate.ToString());
		PlayerPrefs.SetInt("HasMadePurchase", 1);
		PlayerPrefs.Save();
	}

	private void Unibiller_onPurchaseCancelled (PurchasableItem obj)
	{
		//purchase cancelled
		AlertManager.Instance.ShowAlert("Purchase Failed", "An error occurred while processing your transaction. Please try again later", new string[]{"Ok"});
		m_transactionLoading = false;

		if(TransactionResult != null)
		{
			TransactionResult(false, (MelriLio_Enums.PRODUCT_ID)m_products.IndexOf(obj));
		}
	}
	
	private void Unibiller_onBillerReady (UnibillState obj)
	{
		//Init successfully executed
	}

	public PurchasableItem GetProduct(int index)
	{
		return m_products[index];
	}

	public void LoadProducts()
	{

	}

	/// <summary>
	/// index is a position in the product list, and the callback later receives the same value as a
	/// PRODUCT_ID.
	/// </summary>
	public void Purchase(int index, Action<bool, MelriLio_Enums.PRODUCT_ID> callback)
	{
		TransactionResult = callback;
		m_transactionLoading = true;

		Unibiller.initiatePurchase(m_products[index], string.Empty);
	}
	
	public void RestorePurchases(Action<bool> callback)
	{
		//store callback
		RestorePurchaseCallback = callback;

		//restore purchases
		Unibiller.restoreTransactions();
	}

	public bool IsStoreAvailable()
	{
		return false;
	}
}
