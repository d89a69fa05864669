/*
 * Turns a drag with the first mouse button held into camera rotation. On each such frame with a
 * nonzero Mouse X or Mouse Y axis, it adds the axes to the CarCamera's yaw and pitch, switches the
 * manager to Free and raises CameraMoved.
 */
using System;
using UnityEngine;

namespace ParkingGame.Cameras
{
    /// <summary>
    /// Dragging with the first mouse button (or a finger) turns the camera and frees it from the
    /// outside positions.
    /// </summary>
    public class CameraFreeMove : MonoBehaviour
    {
        public static CameraFreeMove Instance;

        public event Action CameraMoved;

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

        void Update()
        {
            float yaw = Input.GetAxis("Mouse X");
            float pitch = Input.GetAxis("Mouse Y");
            if (Input.GetMouseButton(0) && (yaw != 0f || pitch != 0f))
            {
                CarCameras cam = CameraSettingsManager.Instance.CarCamera;
                cam.yawAngle += yaw;
                cam.pitchAngle += pitch;
                // When the outside settings have no Free entry, the added angles stay, and the
                // camera then snaps to them.
                CameraSettingsManager.Instance.SetCameraPosition(RelativeCameraPosition.Free);

                if (CameraMoved != null)
                {
                    CameraMoved();
                }
            }
        }
    }
}
