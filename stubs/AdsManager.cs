// Stand-in for the game's ad service (not an ad SDK): shows no ads, logs the ad each call would show, and never grants a reward.
using UnityEngine;

public class AdsManager
{
    public static readonly AdsManager Instance = new AdsManager();

    public void ShowBannerAtTop() { Debug.Log("ad: banner at top"); }
    public void ShowBannerAtTopLeft() { Debug.Log("ad: banner at top left"); }
    public void HideBanner() { Debug.Log("ad: hide banner"); }
    public void TopLeftnativeaddLarge() { Debug.Log("ad: large native ad at top left"); }
    public void TopRightnativeaddLarge() { Debug.Log("ad: large native ad at top right"); }
    public void TopRightNativealargedestroy() { Debug.Log("ad: remove large native ad at top right"); }
    public void ShowInterstitial() { Debug.Log("ad: interstitial"); }
    public void ShowHeyzapApplovinUnity() { Debug.Log("ad: interstitial (pause)"); }
    public void ShowUnityHeyzapApplovin() { Debug.Log("ad: interstitial (complete)"); }
    public void ShowHeyzapUnity() { Debug.Log("ad: interstitial (fail)"); }
    public void Rewardedvideo(string type) { Debug.Log("ad: no rewarded video available for " + type + "; no reward"); }
}
