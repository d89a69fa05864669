/*
 * ReportCollision ignores its collision and raises ShouldGameEnd with Success, the only result,
 * whenever something listens. Instance holds the live component and is cleared on destroy only if
 * it still holds this one.
 */
using System;
using UnityEngine;

namespace ParkingGame.Gameplay
{
    /// <summary>
    /// Decides whether a collision of the vehicle ends the game.
    /// </summary>
    public class CrashHandling : MonoBehaviour
    {
        public enum CrashHandlingResult { Success }

        public static CrashHandling Instance;

        public event Action<CrashHandlingResult> ShouldGameEnd;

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

        public void ReportCollision(Collision collision)
        {
            if (ShouldGameEnd != null)
            {
                ShouldGameEnd(CrashHandlingResult.Success);
            }
        }
    }
}
