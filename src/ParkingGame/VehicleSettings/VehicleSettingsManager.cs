/*
 * Publishes the current vehicle configuration through a static Instance, which is set in Awake.
 */
using UnityEngine;

namespace ParkingGame.VehicleSettings
{
    public class VehicleSettingsManager : MonoBehaviour
    {
        public static VehicleSettingsManager Instance;

        public VehicleConfig CurrentVehicleSettings { get; set; }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            // Cleared only if it still points at this one, so a newer manager stays registered.
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
