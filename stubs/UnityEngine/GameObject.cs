// Stand-in for UnityEngine.GameObject: holds components, runs their activation messages and
// delivers the host's messages (triggers, collisions, clicks) through SendMessage.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            List<GameObject> activeBefore = Subtree().Where(g => g.activeInHierarchy).ToList();
            active = value;
            List<GameObject> activeAfter = Subtree().Where(g => g.activeInHierarchy).ToList();
            foreach (GameObject gameObject in value ? activeAfter : activeBefore)
            {
                foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToArray())
                {
                    behaviour.HierarchyActiveChanged(value);
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && activeInHierarchy)
            {
                behaviour.HierarchyActiveChanged(true);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that no script handles is silently ignored here. Unity's SendMessage
            // requires a receiver by default and logs an error in that case.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Send(methodName, value);
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject gameObject in child.gameObject.Subtree())
                {
                    yield return gameObject;
                }
            }
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component component in components.ToArray())
            {
                component.DestroyNow();
            }
            transform.parent = null;
            EngineLoop.objects.Remove(this);
            base.DestroyNow();
        }
    }
}
