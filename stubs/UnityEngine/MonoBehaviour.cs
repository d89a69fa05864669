// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts, with coroutines and
// Invoke run by EngineLoop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return EngineLoop.StartCoroutine(this, (IEnumerator)Send(methodName, value), methodName);
        }

        /// <summary>
        /// Stops only the coroutines of this script that were started by this name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.PendingInvoke(this, methodName, Time.time + time));
        }
    }
}
