/*
 * Turns a cabin steering wheel about its local z axis to follow the parent CarController's
 * steering, only while the cabin camera is active, easing each frame with SmoothDamp.
 */
using UnityEngine;

public class CabinWheel : MonoBehaviour
{
    private CarController _carController;
    private Vector3 rotation;

    public bool inverse;
    public float maxAngle = 180.0f;
    private float _zVelo;

    public float smooth = 0.5f;
    public float backSmooth = 0.1f;

    void Awake()
    {
        rotation.x = transform.localEulerAngles.x;
        rotation.y = transform.localEulerAngles.y;

        _carController = GetComponentInParent<CarController>();
    }

    void Update()
    {
        if (ParkingGame.Cameras.CameraSettingsManager.Instance.CurrentCamType == ParkingGame.Cameras.CameraType.Cabin)
        {
            // Maps steering -1..1 onto -maxAngle..maxAngle; with maxAngle 180 and inverse false,
            // steering 0.5 gives t 0.25 and angle -90.
            float angle = Mathf.Lerp(-1f * maxAngle, maxAngle, ((_carController.steering * (inverse ? 1f : -1f)) + 1f) / 2);
            float tSmooth = smooth;

            // Uses backSmooth whenever the target is below a positive wheel angle or above a
            // negative one, so moves back toward or across center get their own smoothing.
            if ((rotation.z > 0 && rotation.z > angle) || (rotation.z < 0 && rotation.z < angle))
            {
                tSmooth = backSmooth;
            }

            rotation.z = Mathf.SmoothDamp(rotation.z, angle, ref _zVelo, tSmooth);
            if (float.IsNaN(rotation.z)) { return; }

            transform.localEulerAngles = rotation;
        }              
    }
}
