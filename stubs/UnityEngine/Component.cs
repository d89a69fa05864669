// Stand-in for UnityEngine.Component: a part of a GameObject, with Unity's component look-ups.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.components.OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T component = current.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            // This stub also searches children that are inactive. Unity's GetComponentsInChildren
            // skips inactive GameObjects unless includeInactive is true.
            foreach (GameObject child in gameObject.Subtree())
            {
                found.AddRange(child.components.OfType<T>());
            }
            return found.ToArray();
        }

        internal override void DestroyNow()
        {
            gameObject.components.Remove(this);
            base.DestroyNow();
        }
    }
}
