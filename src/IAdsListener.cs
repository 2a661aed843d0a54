/// <summary>
///广告回调
/// </summary>
public interface IAdsListener
{
    /// <summary>
    /// Called when a rewarded ad has been watched to the end.
    /// </summary>
    void OnWatchEndRewardedAds();
    void OnRewardedAdsLoaded();
    void HandleRewardBasedVideoClosed();
}
