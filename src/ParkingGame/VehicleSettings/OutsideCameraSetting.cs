using ParkingGame.Cameras;

namespace ParkingGame.VehicleSettings
{
    /// <summary>
    /// Where the camera stands for one outside position of a vehicle.
    /// </summary>
    public class OutsideCameraSetting
    {
        public RelativeCameraPosition RelativePosition { get; set; }

        public float YawAngle { get; set; }

        public float PitchAngle { get; set; }

        public float Distance { get; set; }
    }
}
