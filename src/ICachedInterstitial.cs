/// <summary>
/// A provider whose interstitials are loaded ahead of showing.
/// </summary>
public interface ICachedInterstitial
{
    void CacheInterstitial(string variant);

    bool IsInterstitialCached();
}
