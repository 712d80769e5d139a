// Stand-in for the ad network (AdsEngine): it shows no ads, but remembers and logs what it was asked
// to show.
using UnityEngine;

public class AdsEngine : MonoBehaviour
{
    public bool bannerShown;
    public bool interstitialStarted;
    public int interstitialsShown;

    public void StartWithBannerAndInterstitial()
    {
        Debug.Log("Ads: banner and interstitial started");
        bannerShown = true;
        interstitialStarted = true;
    }

    public void StartWithInterstitialOnly()
    {
        Debug.Log("Ads: interstitial started");
        interstitialStarted = true;
    }

    public void ShowInterstitial()
    {
        Debug.Log("Ads: interstitial shown");
        interstitialsShown++;
    }

    public void HideAds()
    {
        Debug.Log("Ads: hidden");
        bannerShown = false;
        interstitialStarted = false;
    }

    public void HideAdBackground(RectTransform background)
    {
        background.gameObject.SetActive(false);
    }

    /// <summary>Gives the rect a banner's height: 50 density-independent pixels.</summary>
    public void ResizeAdBackground(RectTransform background)
    {
        Rect r = background.rect;
        float height = 50 * Screen.dpi / 160;
        background.rect = new Rect(r.x, -height * background.pivot.y, r.width, height);
    }
}
