/*
 * Activates or deactivates its own GameObject by comparing the current camera type with
 * cameraType, with stateWithCamera choosing which outcome means active. It subscribes to camera
 * position changes once GameManager exists, deferring through GameManager.InstanceInit otherwise.
 * The handler stays subscribed while the object is inactive, so a later camera change can turn it
 * back on.
 */
using UnityEngine;
using ParkingGame.Gameplay;

namespace ParkingGame.Cameras
{
    public class ShowElementWithCameraType : MonoBehaviour
    {
        public CameraType cameraType;
        public bool stateWithCamera = true;

        /// <summary>
        /// Starts at -1 so the first real camera type applies; repeated calls with the same type
        /// are skipped.
        /// </summary>
        private CameraType lastCameraType = (CameraType)(-1);

        protected virtual void Awake()
        {
            if (GameManager.Instance != null)
            {
                Init();
            }
            else
            {
                GameManager.InstanceInit += Init;
            }
        }

        private void HandleCameraPositionChanged(RelativeCameraPosition position, CameraType type)
        {
            SetState(type);
        }

        protected void OnEnable()
        {
            if (CameraSettingsManager.Instance != null)
            {
                SetState(CameraSettingsManager.Instance.CurrentCamType);
            }
        }

        protected virtual void OnDestroy()
        {
            if (CameraSettingsManager.Instance != null)
            {
                CameraSettingsManager.Instance.CameraPositionChanged -= HandleCameraPositionChanged;
            }
            GameManager.InstanceInit -= Init;
        }

        void Init()
        {
            // Detaching first keeps a later InstanceInit from subscribing the handler twice.
            GameManager.InstanceInit -= Init;
            if (CameraSettingsManager.Instance != null)
            {
                CameraSettingsManager.Instance.CameraPositionChanged += HandleCameraPositionChanged;
                SetState(CameraSettingsManager.Instance.CurrentCamType);
            }
        }

        protected void SetState(CameraType newCameraType)
        {
            if (newCameraType != lastCameraType)
            {
                if (cameraType == newCameraType)
                {
                    gameObject.SetActive(stateWithCamera);
                }
                else
                {
                    gameObject.SetActive(!stateWithCamera);
                }
                lastCameraType = newCameraType;
            }
        }
    }
}
