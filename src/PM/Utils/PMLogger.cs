using UnityEngine;

namespace PM.Utils
{
    /// <summary>
    /// The ad code's log, written to the Unity console. Callers check DEBUG before logging.
    /// </summary>
    public static class PMLogger
    {
        /// <summary>
        /// Whether the ad code logs; off unless the game turns it on.
        /// </summary>
        public static bool DEBUG { get; set; }

        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
