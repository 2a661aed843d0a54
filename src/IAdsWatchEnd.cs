/// <summary>
/// 广告回调
/// </summary>
public interface IAdsWatchEnd
{
    /// <summary>
    /// Reward and close are reported separately.
    /// </summary>
    void OnRewared();
    void OnCloseVideo();
}
