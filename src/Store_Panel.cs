/*
 * Shows a store panel backed by IAPManager. When brought in it asks for products to be loaded if
 * the store is idle and available, then a coroutine clears the list, shows a loading icon, waits
 * until loading ends and fills the ScrollList with one PurchaseEntry per configured product.
 * Update swaps the list for the loading icon while a transaction is processing. Purchase locks UI
 * input until IAPManager's callback, which passes successful purchases to PurchaseHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Store_Panel : BasePanel {
	
	[System.Serializable]
	public class ProductEntry {
		public MelriLio_Enums.PRODUCT_ID m_productID;
		public Sprite m_productImage;

	}

	public ScrollList m_productsDisplay;
	public GameObject m_productPrefab;
	public GameObject m_loadingIcon;
	public ProductEntry[] m_productsToDisplay;

	public static bool m_productsLoaded = false;
	bool m_open = false;
	public bool IsOpen() { return m_open; }
	public override void BringIn (bool calledByManager) {
		base.BringIn (calledByManager);
		m_open = true;
		// Loading is requested only when no load or transaction is in progress and the store is
		// available.
		if(!IAPManager.Instance.IsLoadingProducts() && !IAPManager.Instance.IsProcessingTransaction() && IAPManager.Instance.IsStoreAvailable()) {
			IAPManager.Instance.LoadProducts();	
		}
		StartCoroutine(Loading());
	}
	public override void Dismiss () {
		base.Dismiss();
		m_open = false;
	}
	// IAP STARTS

	void OnEnable() {
	}
	
	void OnDisable() {
	}
	
	void Start() {
		if (IAPManager.Instance.IsStoreAvailable()) {
			IAPManager.Instance.LoadProducts();	
		}
	}

	void Update() {
		// Waits until entries exist, so the icon shown by Loading is not hidden early.
		if(m_open && m_productsDisplay.Count() > 0) {
			if(IAPManager.Instance.IsProcessingTransaction()) {
				m_productsDisplay.gameObject.SetActive(false);
				m_loadingIcon.SetActive(true);
			} else {
				m_productsDisplay.gameObject.SetActive(true);
				m_loadingIcon.SetActive(false);		
			}
		}
	}

	public void RestorePurchases(){
	}

	void Restore_Pressed(){
		RestorePurchases();
	}

	public void Purchase(int index) {
		// Every lock is matched by the UnlockInput in the callback, whether the purchase succeeds
		// or not.
		UIManager.Instance.LockInput();
		IAPManager.Instance.Purchase(index,(success, product) => {
			if(success) {
				for(int i = 0; i < m_productsToDisplay.Length; i++) {
					// Only products this panel lists are passed to PurchaseHandler.
					if(m_productsToDisplay[i].m_productID == product) {
						PurchaseHandler.ProcessPurchase(product);
						break;
					}
				}
			}
			UIManager.Instance.UnlockInput();
		});
	}
	
	public void Reload() {
		StartCoroutine(Loading());
	}
	
	IEnumerator Loading() {
		m_productsDisplay.ClearList(true);
        m_loadingIcon.SetActive(true);
		// A fixed 1.1-second wait first, then polling every 0.2 seconds until loading ends.
		yield return new WaitForSeconds(1.1f);

		while(IAPManager.Instance.IsLoadingProducts())
        {
			yield return new WaitForSeconds(0.2f);
		}
        
		m_loadingIcon.SetActive(false);
        
		// If the panel was dismissed during the wait, no entries are built.
		if(!m_open)
			yield break;

		for(int i = 0; i < m_productsToDisplay.Length; i++) {
			// Stops adding once the list holds as many entries as configured products.
			if(m_productsDisplay.Count() < m_productsToDisplay.Length) {
				PurchaseEntry newEntry = ((GameObject)Instantiate(m_productPrefab)).GetComponent<PurchaseEntry>();
				PurchasableItem currentProduct = IAPManager.Instance.GetProduct((int)m_productsToDisplay[i].m_productID);
				newEntry.m_productImage.sprite = m_productsToDisplay[i].m_productImage;
				newEntry.m_productName.text = currentProduct.description;
				newEntry.m_productPrice.text = currentProduct.localizedPriceString;
				// Stores the product ID value, which Purchase later receives as its index
				// argument.
				newEntry.m_index = (int)m_productsToDisplay[i].m_productID;
				newEntry.m_parentMenu = this;
				m_productsDisplay.AddItem(newEntry.gameObject);
			}
		}
		yield return null;
		NotificationManager.Instance.CollectCoins();
	}
}
