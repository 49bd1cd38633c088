/*
 * Store row that forwards its purchase and restore presses, together with its own index, to the
 * Store_Panel that owns it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseEntry : MonoBehaviour {

	public Text m_productName;
	public Text m_productPrice;

	public Image m_productImage;

	[HideInInspector]public Store_Panel m_parentMenu;
	[HideInInspector]public int m_index;
	
	public void PurchasePressed()
	{
		// m_parentMenu and m_index are hidden from the inspector and must be set from code; until
		// then, presses do nothing.
		if(m_parentMenu != null)
		{
			m_parentMenu.Purchase(m_index);
		}
	}
	
	public void RestorePressed()
	{
		if(m_parentMenu != null)
		{
			m_parentMenu.RestorePurchases();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
