using ParkingGame.Gameplay;
using UnityEngine;

/// <summary>
/// A drivable vehicle; its speed and direction come from its Rigidbody, and its collisions go to
/// crash handling.
/// </summary>
public class Vehicle : MonoBehaviour
{
    protected bool canDrive = true;
    private float steeringSensitivity;
    private bool manualReverse;
    private Rigidbody body;

    public virtual bool CanDrive
    {
        get { return canDrive; }
        set { canDrive = value; }
    }

    public virtual float SteeringSensitivity
    {
        get { return steeringSensitivity; }
        set { steeringSensitivity = value; }
    }

    public virtual bool ManualReverse
    {
        get { return manualReverse; }
        set { manualReverse = value; }
    }

    private Rigidbody Rigidbody
    {
        get
        {
            if (body == null)
            {
                body = GetComponent<Rigidbody>();
            }

            return body;
        }
    }

    /// <summary>
    /// Speed in any direction.
    /// </summary>
    public float Velocity
    {
        get { return Rigidbody.velocity.magnitude; }
    }

    /// <summary>
    /// Speed along the vehicle's heading: positive forward, negative in reverse.
    /// </summary>
    public float DrivingDirection
    {
        get { return Vector3.Dot(Rigidbody.velocity, transform.forward); }
    }

    public virtual void StopEngine()
    {
        CanDrive = false;
    }

    public virtual void OnVehicleCollision(Collision collision)
    {
        CrashHandling.Instance.ReportCollision(collision);
    }

    void OnCollisionEnter(Collision collision)
    {
        OnVehicleCollision(collision);
    }
}
