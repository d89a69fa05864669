/*
 * Combines this GameObject's children into static batches after loading, polling once per frame
 * instead of subscribing to events. Awake starts a wait for GameManager.Instance to exist, which
 * leads to a second wait for IsLevelLoaded. Only after both waits does it call
 * StaticBatchingUtility.Combine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ParkingGame.Gameplay
{
    public class StaticBatchingAfterLevelLoadedObstacles : MonoBehaviour
    {

        // Use this for initialization
        void Awake()
        {
            StartCoroutine("WaitForGameManager");
        }

        IEnumerator WaitForGameManager()
        {
            while (GameManager.Instance == null)
            {
                yield return new WaitForEndOfFrame();
            }

            HandleLevelLoaded();
        }

        private void OnDestroy()
        {
        }

        private void HandleLevelLoaded()
        {
            if (GameManager.Instance != null)
            {
                StartCoroutine("WaitForload");
            }
        }

        IEnumerator WaitForload()
        {
            while (!GameManager.Instance.IsLevelLoaded)
            {
                yield return new WaitForEndOfFrame();
            }
            StaticBatchingUtility.Combine(gameObject);
        }
    }
}
