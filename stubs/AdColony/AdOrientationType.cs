// Stand-in for the AdColony SDK's AdOrientationType: the screen orientations ads may use.
namespace AdColony
{
    public enum AdOrientationType
    {
        AdColonyOrientationAll
    }
}
