/*
 * Combines this GameObject's children into static batches once the level has loaded. With no
 * GameManager, or with the level already loaded, Start combines at once; otherwise it waits for
 * the LevelLoaded event, and OnDestroy removes that subscription.
 */
using UnityEngine;

namespace ParkingGame.Gameplay
{
    public class StaticBatchingAfterLevelLoaded : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            if (GameManager.Instance != null)
            {
                if (GameManager.Instance.IsLevelLoaded)
                {
                    HandleLevelLoaded();
                }
                else
                {
                    GameManager.Instance.LevelLoaded += HandleLevelLoaded;
                }
            }
            else
                HandleLevelLoaded();
        }

        private void HandleLevelLoaded()
        {
            StaticBatchingUtility.Combine(gameObject);
        }

        private void OnDestroy()
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
            }
        }

    }
}
