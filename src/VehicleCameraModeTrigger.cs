/*
 * Switches the car camera to cameraModeInside while the vehicle is inside any such trigger and
 * restores the earlier mode when the last one is left. A static count shared by all instances
 * tracks overlapping triggers.
 */
using ParkingGame.Cameras;
using UnityEngine;

public class VehicleCameraModeTrigger : VehicleActionTrigger
{   
    private static int activeTriggersCount;
    private static CarCameras.CameraMode cameraModeDefault = (CarCameras.CameraMode)(-1);
    private bool isActive;

    public CarCameras.CameraMode cameraModeInside = CarCameras.CameraMode.TargetRelative;

    protected override void VehicleEnteredTrigger(Collider collider)
    {
        if (CameraSettingsManager.Instance != null && CameraSettingsManager.Instance.CarCamera != null)
        {
            // The default is saved once, on the first entry; it is never reset, so every later
            // exit restores that first saved mode.
            if (cameraModeDefault == (CarCameras.CameraMode)(-1) && activeTriggersCount == 0)
            {
                cameraModeDefault = CameraSettingsManager.Instance.CarCamera.cameraMode;
            }

            CameraSettingsManager.Instance.CarCamera.cameraMode = cameraModeInside;
            activeTriggersCount++;
            isActive = true;
        }
    }

    protected override void VehicleExitedTrigger(Collider collider)
    {
        if (CameraSettingsManager.Instance != null && CameraSettingsManager.Instance.CarCamera != null)
        {
            activeTriggersCount--;
            if (activeTriggersCount == 0)
            {
                CameraSettingsManager.Instance.CarCamera.cameraMode = cameraModeDefault;
            }
            isActive = false;
        }
    }

    protected override void ResetTriggerState()
    {
        // Drops this trigger from the count without restoring the camera mode.
        if (isActive)
            activeTriggersCount--;
        isActive = false;
    }
}
