// Stand-in for the car physics package's drivetrain: it reads the car's speed from its Rigidbody
// each physics step. No engine or gearbox is simulated.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    public float velo;
    /// <summary>Braking at a standstill engages reverse by itself.</summary>
    public bool autoReverse = true;

    private Rigidbody body;

    void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        velo = body.velocity.magnitude;
    }
}
