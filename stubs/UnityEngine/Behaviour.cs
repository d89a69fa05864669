// Stand-in for UnityEngine.Behaviour: a component that can be enabled, with the script messages
// (Awake, OnEnable, OnDisable, OnDestroy) that Unity sends it, found by name as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> messageCache = new Dictionary<Tuple<Type, string>, MethodInfo>();
        private bool isEnabled = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value != isEnabled)
                {
                    isEnabled = value;
                    if (awoken && gameObject.activeInHierarchy)
                    {
                        Send(value ? "OnEnable" : "OnDisable", null);
                    }
                }
            }
        }

        internal bool IsLive
        {
            get { return !isDestroyed && awoken && isEnabled && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Does nothing when a script's Awake or OnEnable has already changed the object's state
        /// back.
        /// </summary>
        internal void HierarchyActiveChanged(bool active)
        {
            if (active != gameObject.activeInHierarchy)
            {
                return;
            }
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake", null);
            }
            if (awoken && isEnabled && !isDestroyed && active == gameObject.activeInHierarchy)
            {
                Send(active ? "OnEnable" : "OnDisable", null);
            }
            if (!active)
            {
                EngineLoop.StopCoroutines(this, null);
            }
        }

        internal override void DestroyNow()
        {
            if (IsLive)
            {
                Send("OnDisable", null);
            }
            if (awoken)
            {
                Send("OnDestroy", null);
            }
            EngineLoop.StopCoroutines(this, null);
            base.DestroyNow();
        }

        /// <summary>
        /// Calls the script's method of that name, public or not, declared on its class or a base;
        /// a method with one parameter gets value.
        /// </summary>
        internal object Send(string methodName, object value)
        {
            MethodInfo method = FindMethod(GetType(), methodName);
            if (method == null)
            {
                return null;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = parameters.Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            if (arguments.Length > 0 && value != null)
            {
                arguments[0] = value;
            }
            try
            {
                return method.Invoke(this, arguments);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by the script's method reaches the caller here. Unity
                // instead logs exceptions thrown in its messages and carries on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName)
        {
            Tuple<Type, string> key = Tuple.Create(type, methodName);
            MethodInfo method;
            if (!messageCache.TryGetValue(key, out method))
            {
                for (Type current = type; method == null && current != typeof(Behaviour); current = current.BaseType)
                {
                    method = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                messageCache[key] = method;
            }
            return method;
        }
    }
}
