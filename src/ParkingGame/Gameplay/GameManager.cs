/*
 * Drives the level flow through events raised in a fixed order. LoadLevel clears IsLevelLoaded,
 * raises LevelPreload, stores the settings in GameSettings and finds the scene's Vehicle. It then
 * raises VehicleLoaded, sets IsLevelLoaded and raises LevelLoaded, so LevelLoaded handlers find
 * the vehicle and the settings in place. StartGame only raises GameStarted, while RestartGame
 * raises GameRestart and then reloads the stored settings.
 */
using System;
using Settings;
using UnityEngine;

namespace ParkingGame.Gameplay
{
    /// <summary>
    /// Runs the level flow: loading a level and its vehicle, starting and restarting the game.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        /// <summary>
        /// Raised when Instance is set, for scripts that woke before the GameManager.
        /// </summary>
        public static event Action InstanceInit;

        public event Action LevelPreload;
        public event Action VehicleLoaded;
        public event Action LevelLoaded;
        public event Action GameStarted;
        public event Action GameRestart;

        public bool IsLevelLoaded { get; private set; }

        public bool IsPaused { get; set; }

        public Vehicle Vehicle { get; private set; }

        public LevelSettings CurrentLevelSettings
        {
            get { return GameSettings.Instance.loadedLevelSettings; }
        }

        void Awake()
        {
            Instance = this;
            // InstanceInit handlers run after Instance is set, so they can use it at once.
            if (InstanceInit != null)
            {
                InstanceInit();
            }
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void LoadLevel(LevelSettings level)
        {
            IsLevelLoaded = false;
            if (LevelPreload != null)
            {
                LevelPreload();
            }

            GameSettings.Instance.loadedLevelSettings = level;
            // FindObjectOfType gives null when the scene has no Vehicle, and VehicleLoaded still
            // fires in that case.
            Vehicle = FindObjectOfType<Vehicle>();
            if (VehicleLoaded != null)
            {
                VehicleLoaded();
            }

            IsLevelLoaded = true;
            if (LevelLoaded != null)
            {
                LevelLoaded();
            }
        }

        public void StartGame()
        {
            if (GameStarted != null)
            {
                GameStarted();
            }
        }

        public void RestartGame()
        {
            if (GameRestart != null)
            {
                GameRestart();
            }

            // Reloads from GameSettings, so an earlier LoadLevel must have stored the settings.
            LoadLevel(CurrentLevelSettings);
        }
    }
}
