/// <summary>
/// The interstitial events a provider reports for tracking, each tagged with the provider.
/// </summary>
public interface IInterstitialTracking
{
    event AdActionDoubleString GetInterstitialRequestEvent;
    event AdActionString InterstitialCachedSuccessfulEvent;
    event AdActionString InterstitialCachedFailEvent;
    event AdActionString InterstitialClickedEvent;
    event AdActionString InterstitialDisplayEvent;
}
