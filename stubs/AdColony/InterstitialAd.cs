// Stand-in for the AdColony SDK's InterstitialAd: an ad filled for a zone, ready to be shown.
namespace AdColony
{
    public class InterstitialAd
    {
        internal readonly string zoneId;

        internal InterstitialAd(string zoneId)
        {
            this.zoneId = zoneId;
        }
    }
}
