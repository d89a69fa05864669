/*
 * The targets the camera can aim at; SensorCenter is the only one.
 */
namespace ParkingGame.Cameras
{
    public enum CameraTarget { SensorCenter }
}
