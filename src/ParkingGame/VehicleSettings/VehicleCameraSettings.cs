/*
 * Holds a vehicle's list of outside camera positions and its maximum outside distance.
 */
using System.Collections.Generic;

namespace ParkingGame.VehicleSettings
{
    public class VehicleCameraSettings
    {
        public List<OutsideCameraSetting> OutsideCameraPositions { get; set; }

        public float OutsideMaxDistance { get; set; }
    }
}
