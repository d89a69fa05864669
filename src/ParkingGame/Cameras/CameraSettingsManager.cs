using System;
using System.Linq;
using ParkingGame.Gameplay;
using ParkingGame.VehicleSettings;
using UnityEngine;

namespace ParkingGame.Cameras
{
    /// <summary>
    /// Holds the current camera type and position and places the scene's CarCameras for them.
    /// </summary>
    public class CameraSettingsManager : MonoBehaviour
    {
        public static CameraSettingsManager Instance;

        private CarCameras carCamera;

        public CarCameras CarCamera
        {
            get
            {
                if (carCamera == null)
                {
                    carCamera = FindObjectOfType<CarCameras>();
                }

                return carCamera;
            }
        }

        public CameraType CurrentCamType { get; private set; }

        public RelativeCameraPosition CurrentCameraPosition { get; private set; }

        /// <summary>
        /// Raised only when the position or the type really changes.
        /// </summary>
        public event Action<RelativeCameraPosition, CameraType> CameraPositionChanged;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void ChangeCameraType(CameraType type)
        {
            SetState(CurrentCameraPosition, type);
        }

        /// <summary>
        /// Gives the camera the vehicle's outside setting for this position, where it has one; the
        /// camera then glides there.
        /// </summary>
        public void SetOutsideCameraPosition(RelativeCameraPosition position)
        {
            OutsideCameraSetting setting = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.OutsideCameraPositions.
                                FirstOrDefault(x => x.RelativePosition == position);
            if (setting != null)
            {
                CarCamera.yawAngle = setting.YawAngle;
                CarCamera.pitchAngle = setting.PitchAngle;
                CarCamera.distance = setting.Distance;
            }

            SetState(position, CurrentCamType);
        }

        /// <summary>
        /// As SetOutsideCameraPosition, but the camera jumps there at once.
        /// </summary>
        public void SetCameraPosition(RelativeCameraPosition position)
        {
            SetOutsideCameraPosition(position);
            CarCamera.SetInPlaceImmediately();
        }

        public Transform SelectCameraTarget(CameraTarget target)
        {
            return GameManager.Instance.Vehicle.transform;
        }

        private void SetState(RelativeCameraPosition position, CameraType type)
        {
            if (position != CurrentCameraPosition || type != CurrentCamType)
            {
                CurrentCameraPosition = position;
                CurrentCamType = type;
                if (CameraPositionChanged != null)
                {
                    CameraPositionChanged(position, type);
                }
            }
        }
    }
}
