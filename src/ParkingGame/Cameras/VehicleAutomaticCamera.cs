/*
 * Flips the outside camera between back and front from the vehicle's DrivingDirection while the
 * pivot camera is active and already at one of those two positions.
 */
using UnityEngine;

namespace ParkingGame.Cameras
{
    public class VehicleAutomaticCamera : MonoBehaviour
    {
        /* switchBuffer wartosc od ktorej przelacza sie automatyczne kamera jak sie jezdzi w tyl lub w przod */
        private Vehicle vehicle;
        private float switchBuffer = 1.1F;

        void Awake()
        {
            vehicle = GetComponent<Vehicle>();
        }

        public void Update()
        {
            if (vehicle != null && CameraSettingsManager.Instance.CurrentCamType == CameraType.Pivot)
            {
                if (CameraSettingsManager.Instance.CurrentCameraPosition == RelativeCameraPosition.Back ||
                    CameraSettingsManager.Instance.CurrentCameraPosition == RelativeCameraPosition.Front)
                {
                    // The band from -1.1 to 1.1 keeps the current position, so small direction
                    // swings do not flip it; 1.5 selects Back and -1.5 Front, each only when not
                    // already there.
                    if (vehicle.DrivingDirection > switchBuffer && CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Back)
                    {
                        CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Back);
                    }
                    else if (vehicle.DrivingDirection < -switchBuffer && CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Front)
                    {
                        CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Front);
                    }
                }
            }
        }
    }
}
