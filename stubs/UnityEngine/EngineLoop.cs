// Stand-in for the host's part of Unity: the player loop. The host (the example or a test) calls
// Frame to run one frame in Unity's order, and Clear to unload the scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class PendingInvoke
        {
            internal readonly MonoBehaviour owner;
            internal readonly string methodName;
            internal readonly float time;

            internal PendingInvoke(MonoBehaviour owner, string methodName, float time)
            {
                this.owner = owner;
                this.methodName = methodName;
                this.time = time;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static int frameCount;
        private static float fixedTime;

        /// <summary>
        /// Runs one frame: pending Start, FixedUpdate steps, Update, due coroutines and Invokes,
        /// LateUpdate, then coroutines waiting for the end of the frame.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            float scaledDelta = deltaTime * Time.timeScale;
            Time.time += scaledDelta;
            Time.timeSinceLevelLoad += scaledDelta;
            Time.realtimeSinceStartup += deltaTime;

            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.started && behaviour.IsLive)
                {
                    behaviour.started = true;
                    behaviour.Send("Start", null);
                }
            }

            Time.deltaTime = Time.fixedDeltaTime;
            // Nothing caps this loop, so a long frame runs every FixedUpdate step that fits. Unity
            // limits the time a frame can advance by Time.maximumDeltaTime.
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                SendToLive("FixedUpdate");
            }
            Time.deltaTime = scaledDelta;

            SendToLive("Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!(coroutine.routine.Current is WaitForEndOfFrame) && IsDue(coroutine))
                {
                    Step(coroutine);
                }
            }
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (invoke.time <= Time.time)
                {
                    invokes.Remove(invoke);
                    if (invoke.owner)
                    {
                        invoke.owner.Send(invoke.methodName, null);
                    }
                }
            }

            SendToLive("LateUpdate");

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.routine.Current is WaitForEndOfFrame)
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>
        /// Destroys every object in the scene and starts time again from zero.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                Object.DestroyImmediate(gameObject);
            }
            coroutines.Clear();
            invokes.Clear();
            frameCount = 0;
            fixedTime = 0;
            Time.time = 0;
            Time.timeSinceLevelLoad = 0;
            Time.realtimeSinceStartup = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Reset();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Behaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == (Object)owner && (methodName == null || coroutine.methodName == methodName))
                {
                    coroutine.stopped = true;
                    coroutines.Remove(coroutine);
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(b => b.IsLive).ToList();
        }

        private static void SendToLive(string message)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.IsLive && behaviour.started)
                {
                    behaviour.Send(message, null);
                }
            }
        }

        private static bool IsDue(Coroutine coroutine)
        {
            object wait = coroutine.routine.Current;
            if (wait is WaitForSeconds)
            {
                return Time.time >= coroutine.resumeTime;
            }
            if (wait is WaitForSecondsRealtime)
            {
                return Time.realtimeSinceStartup >= coroutine.resumeTime;
            }
            // Any other yielded value, a Coroutine included, resumes on the next frame. Unity
            // waits for a yielded Coroutine to finish before resuming.
            return frameCount > coroutine.yieldedFrame;
        }

        private static void Step(Coroutine coroutine)
        {
            if (coroutine.stopped || !coroutine.owner)
            {
                coroutines.Remove(coroutine);
                return;
            }
            bool running = coroutine.routine.MoveNext();
            if (!running || coroutine.stopped)
            {
                coroutines.Remove(coroutine);
                return;
            }
            object wait = coroutine.routine.Current;
            coroutine.yieldedFrame = frameCount;
            if (wait is WaitForSeconds)
            {
                coroutine.resumeTime = Time.time + ((WaitForSeconds)wait).seconds;
            }
            else if (wait is WaitForSecondsRealtime)
            {
                coroutine.resumeTime = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)wait).seconds;
            }
        }
    }
}
