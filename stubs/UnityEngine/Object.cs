// Stand-in for UnityEngine.Object, the base of every engine object. Unity itself is not rebuilt:
// this keeps only what the game's scripts rely on (a destroyed object compares equal to null).
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = IsNull(a);
            bool bIsNull = IsNull(b);
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.isDestroyed;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject gameObject in EngineLoop.objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (type.IsInstanceOfType(component))
                        {
                            return component;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unity delays Destroy to the end of the frame; here both forms destroy at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            isDestroyed = true;
        }
    }
}
