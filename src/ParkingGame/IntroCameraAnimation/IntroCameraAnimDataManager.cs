using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ParkingGame.IntroCameraAnimation
{
    /// <summary>
    /// Holds the intro animations set in the scene.
    /// </summary>
    public class IntroCameraAnimDataManager : MonoBehaviour
    {
        public static IntroCameraAnimDataManager Instance;

        public List<IntroCameraAnimData> animations = new List<IntroCameraAnimData>();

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

        public string[] GetAnimList()
        {
            return animations.Select(a => a.name).ToArray();
        }

        /// <summary>
        /// A copy, so a level's overrides never change the stored animation.
        /// </summary>
        public IntroCameraAnimData LoadAnim(string animName)
        {
            return animations.First(a => a.name == animName).Copy();
        }
    }
}
