using System;

namespace Settings
{
    /// <summary>
    /// A level's settings: its name and how its intro camera animation plays.
    /// </summary>
    [Serializable]
    public class LevelSettings
    {
        public string LevelName { get; set; }

        public bool EnableIntroCameraAnim { get; set; }

        public string LastSelectedIntroCameraAnimation { get; set; }

        /// <summary>
        /// When set, the start values below that are not 0 replace the animation's own.
        /// </summary>
        public bool EnableOverwriteCameraAnimData { get; set; }

        public float YawAngleStart { get; set; }

        public float PitchAngleStart { get; set; }

        public float DistanceStart { get; set; }

        public CameraOffset TargetOffsetStart { get; set; }
    }
}
