// Stand-in for the AdColony SDK's AdOptions: settings given to Ads.RequestInterstitialAd. Nothing
// is drawn here, so the popups they turn on or off never appear either way.
namespace AdColony
{
    public class AdOptions
    {
        public bool ShowPrePopup { get; set; }

        public bool ShowPostPopup { get; set; }
    }
}
