/*
 * AdMob ad contract: set up ads, load a banner at a position, and request then show interstitial
 * and rewarded ads.
 */
using UnityEngine;

public interface IAdsAdmob
{
    void InitTypeAds();
    void OnLoadedBannerGoogleAdmob(int possition);
    void OnRequestAdInterstitialGoogleAdmob();
    void OnShowAdInterstitialGoogleAdmob();
    void OnRequestAdRewardedGoogleAdmob();
    void OnShowAdRewardedGoogleAdmob();
}
