/// <summary>
/// A provider of rewarded videos.
/// </summary>
public interface IVideoAds
{
    event AdActionInt VideoWatchedWithSuccessEvent;
    event AdAction FailWhileWathchingVideoEvent;
    event AdAction VideoWatchingCaneceledEvent;

    /// <summary>
    /// after_cache, the only Availability value, means videos become showable once CacheVideo has
    /// loaded one, so cache before ShowVideoForCoin.
    /// </summary>
    PMVideoAvailability Availability { get; }

    bool IsVideoEnable { get; set; }

    bool IsVideoAvailable();

    void CacheVideo(string variant);

    void ShowVideoForCoin(string variant);
}
