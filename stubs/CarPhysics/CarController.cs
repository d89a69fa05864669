// Stand-in for the car physics package's controller. No wheels are simulated here: the host (the
// device's part) sets steering and brakeKey, and the game sets canDrive and steerTime.
using UnityEngine;

public class CarController : MonoBehaviour
{
    /// <summary>Steering input from -1 (left) to 1 (right).</summary>
    public float steering;
    public bool brakeKey;
    public bool canDrive = true;
    /// <summary>Seconds the steering takes from the centre to full lock.</summary>
    public float steerTime = 1f;
}
