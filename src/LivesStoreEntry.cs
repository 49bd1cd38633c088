/*
 * Displays one store entry and forwards a press to its LivesStore, either as a video request or as
 * a purchase of the stored product ID.
 */
using UnityEngine;

using static MelriLio_Enums;

using UnityEngine.UI;

public class LivesStoreEntry : MonoBehaviour {

    public Image m_productGraphic;
    public Text m_productPrice;
    public Text m_productName;

    //stored members
    PRODUCT_ID m_productID;
    bool m_isVideo;

    LivesStore m_parent;

    //find image, set stored asset
    //find price, set string
    //find product ID, store
    //find product name, set string
    public void SetProduct(LivesStore parent, LivesStore.StoreEntry entry)
    {
        m_parent = parent;

        m_productGraphic.sprite = entry.m_productImage;
        // SetNativeSize resizes the image to the sprite's own pixel size, so entries with
        // different artwork can differ in size.
        m_productGraphic.SetNativeSize();

        if(entry.m_isVideo)
        {
            m_productPrice.text = "WATCH VIDEO";
            m_productName.text = "EARN LIVES";
            m_isVideo = true;
        }
        else
        {
            m_isVideo = false;
            // Video entries never set m_productID, so Pressed checks m_isVideo first rather than
            // relying on the ID.
            m_productID = entry.m_productID;
            
            m_productPrice.text = IAPManager.Instance.GetProduct((int)m_productID).localizedPriceString;
            m_productName.text = IAPManager.Instance.GetProduct((int)m_productID).name.ToUpper();
        }

    }

    //on press, tell parent
    public void Pressed()
    {
        if (m_isVideo)
        {
            m_parent.WatchVideo();
        }
        else
        {
            m_parent.Purchase(m_productID);
        }
    }
}
