using UnityEngine;

/// <summary>
/// Orbits its target at yawAngle, pitchAngle and distance around the target's position plus
/// targetOffset, gliding there at targetPositionDampening.
/// </summary>
public class CarCameras : MonoBehaviour
{
    public enum CameraMode { World, TargetRelative }

    public Transform target;
    public Vector3 targetOffset;
    public float distance = 6f;
    public float distanceMin = 3f;
    public float distanceMax = 12f;
    public float yawAngle;
    public float pitchAngle = 15f;
    public float targetPositionDampening = 15f;
    /// <summary>
    /// TargetRelative measures the yaw from the target's heading, World from the world's.
    /// </summary>
    public CameraMode cameraMode = CameraMode.TargetRelative;

    void LateUpdate()
    {
        if (target != null)
        {
            float t = Time.deltaTime * targetPositionDampening;
            transform.position = Vector3.Lerp(transform.position, PlacePosition(), t);
            transform.rotation = Quaternion.Slerp(transform.rotation, PlaceRotation(), t);
        }
    }

    public void SetInPlaceImmediately()
    {
        if (target != null)
        {
            transform.position = PlacePosition();
            transform.rotation = PlaceRotation();
        }
    }

    public void SetDistance(float newDistance)
    {
        distance = Mathf.Clamp(newDistance, distanceMin, distanceMax);
    }

    private Quaternion PlaceRotation()
    {
        float heading = cameraMode == CameraMode.TargetRelative ? target.rotation.eulerAngles.y : 0f;
        return Quaternion.Euler(pitchAngle, heading + yawAngle, 0f);
    }

    private Vector3 PlacePosition()
    {
        return target.position + targetOffset - PlaceRotation() * Vector3.forward * distance;
    }
}
