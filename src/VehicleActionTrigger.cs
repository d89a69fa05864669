using ParkingGame.Gameplay;
using UnityEngine;

/// <summary>
/// A zone that acts when a collider on the "Vehicle" layer enters or leaves it. A newly loaded
/// vehicle is inside no zone, so each zone resets its state then.
/// </summary>
public abstract class VehicleActionTrigger : MonoBehaviour
{
    private int vehicleLayer;

    void Start()
    {
        vehicleLayer = LayerMask.NameToLayer("Vehicle");
        if (GameManager.Instance != null)
        {
            GameManager.Instance.VehicleLoaded += ResetTriggerState;
        }
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.VehicleLoaded -= ResetTriggerState;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == vehicleLayer)
        {
            VehicleEnteredTrigger(collider);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.layer == vehicleLayer)
        {
            VehicleExitedTrigger(collider);
        }
    }

    protected abstract void VehicleEnteredTrigger(Collider collider);

    protected abstract void VehicleExitedTrigger(Collider collider);

    protected abstract void ResetTriggerState();
}
