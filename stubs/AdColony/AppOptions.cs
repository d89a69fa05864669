// Stand-in for the AdColony SDK's AppOptions: settings given to Ads.Configure.
namespace AdColony
{
    public class AppOptions
    {
        public AdOrientationType AdOrientation { get; set; }
    }
}
