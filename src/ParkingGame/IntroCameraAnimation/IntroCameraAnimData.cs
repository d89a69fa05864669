using System;
using Settings;

namespace ParkingGame.IntroCameraAnimation
{
    /// <summary>
    /// One intro sweep: for each enabled axis, where it starts and how fast (per second) it eases to
    /// the vehicle's Back setting.
    /// </summary>
    [Serializable]
    public class IntroCameraAnimData
    {
        public string name;
        public bool yawAnimEnable;
        public float yawSpeed;
        public float yawAngleStart;
        public bool pitchAnimEnable;
        public float pitchSpeed;
        public float pitchAngleStart;
        public bool distanceAnimEnable;
        public float distanceSpeed;
        public float distanceStart;
        public bool targetOffsetAnimEnable;
        public float targetOffsetSpeed;
        public CameraOffset targetOffsetStart;

        public IntroCameraAnimData Copy()
        {
            return (IntroCameraAnimData)MemberwiseClone();
        }
    }
}
