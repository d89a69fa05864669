/*
 * A vehicle's configuration, which here holds only its camera settings.
 */
namespace ParkingGame.VehicleSettings
{
    public class VehicleConfig
    {
        public VehicleCameraSettings CameraSettings { get; set; }
    }
}
