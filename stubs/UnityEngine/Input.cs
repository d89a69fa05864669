// Stand-in for UnityEngine.Input: the device's state, which the host sets through SetMouseButton
// and SetAxis (stand-in members) before it runs a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<int> heldButtons = new HashSet<int>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetMouseButton(int button)
        {
            return heldButtons.Contains(button);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 here. Unity throws for an axis name not defined
            // in its input settings.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (held)
            {
                heldButtons.Add(button);
            }
            else
            {
                heldButtons.Remove(button);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void Reset()
        {
            heldButtons.Clear();
            axes.Clear();
        }
    }
}
