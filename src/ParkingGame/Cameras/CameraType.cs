/*
 * The three camera kinds the manager tracks as CurrentCamType.
 */
namespace ParkingGame.Cameras
{
    public enum CameraType { Third, Pivot, Cabin }
}
