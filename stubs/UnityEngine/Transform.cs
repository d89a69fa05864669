// Stand-in for UnityEngine.Transform: position and rotation, local to the parent; world values
// follow the parent chain (no scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Quaternion local = Quaternion.identity;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return local.eulerAngles; }
            set { local = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? local : parent.rotation * local; }
            set { local = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                // Unity refuses a parent that is this transform or one of its descendants, while
                // this stub sets it without that check.
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }
}
