// Stand-in for the advertising service: it has no ads, so an interstitial is never shown or active.
using UnityEngine;

public class AdvertisementsInterface
{
    private static readonly AdvertisementsInterface s_instance = new AdvertisementsInterface();

    public static AdvertisementsInterface Instance
    {
        get { return s_instance; }
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdvertisementsInterface: no interstitial to show");
    }

    public bool IsAdActive()
    {
        return false;
    }
}
