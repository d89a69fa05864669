// Stand-in for UnityEngine.Animator. No controller asset exists here, so parameters are only
// stored and the current state changes only through Play.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }

        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private AnimatorStateInfo state;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>
        /// Ignores the layer and never advances normalizedTime; in Unity each layer keeps its own
        /// state and time moves on.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            state.fullPathHash = stateNameHash;
            state.normalizedTime = normalizedTime;
        }

        /// <summary>
        /// Every layer index gives the same state here.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return state;
        }
    }
}
