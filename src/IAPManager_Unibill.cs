using Unibill;
using UnityEngine;

public partial class IAPManager : MonoBehaviour
{
	private void Unibiller_onPurchaseDeferred (PurchasableItem obj)
	{
		//purchase awaits approval; the waiting screen is answered as for a failure
		Debugger.Print("Purchase deferred: " + obj.name);
		m_transactionLoading = false;

		if(TransactionResult != null)
		{
			TransactionResult(false, (MelriLio_Enums.PRODUCT_ID)m_products.IndexOf(obj));
		}
	}

	private void Unibiller_onPurchaseRefunded (PurchasableItem obj)
	{
		Debugger.Print("Purchase refunded: " + obj.name);
	}
}
