/// <summary>
/// A provider of banners.
/// </summary>
public interface IBannerProvider
{
    event AdActionString ClickOnBannerEvent;
    event AdAction BannerHideEvent;
    event AdAction BannerIsNotShownEvent;

    /// <summary>
    /// IsBannerShowed is read-only state reported by the provider, while IsBannerEnable is a switch
    /// that callers can also set.
    /// </summary>
    bool IsBannerShowed { get; }

    bool IsBannerEnable { get; set; }

    bool ShowBanner(BannerPosition bannerPosition);

    bool HideBanner();
}
