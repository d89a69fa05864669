// Stand-in for UnityEngine.Time: the clocks that EngineLoop advances each frame.
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;
        private static float fixedStep = 0.02f;

        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { fixedStep = value; }
        }

        public static float time { get; internal set; }

        public static float realtimeSinceStartup { get; internal set; }

        public static float timeSinceLevelLoad { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            // Any value is kept here, whereas Unity accepts a timeScale only between 0 and 100.
            set { scale = value; }
        }
    }
}
