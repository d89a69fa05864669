/*
 * The camera placements; Free is the one a drag switches to.
 */
namespace ParkingGame.Cameras
{
    public enum RelativeCameraPosition { Back, Front, Free }
}
