// Stand-ins for Unity's bridge to the Android Java side. A Java class name resolves to the
// stand-in class of the same full name in stubs/, whose members are reached by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly object target;
        private readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        protected object Invoke(string methodName, object[] args)
        {
            // Takes the first method with this name and argument count; Unity picks the Java
            // overload by the argument types.
            MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(target, args);
        }

        protected static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)(value == null ? null : new AndroidJavaObject(value, value.GetType()));
            }
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly Type javaClass;

        public AndroidJavaClass(string className) : base(null, Resolve(className))
        {
            javaClass = Resolve(className);
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = javaClass.GetField(fieldName);
            return Wrap<T>(field != null ? field.GetValue(null) : javaClass.GetProperty(fieldName).GetValue(null));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args));
        }

        private static Type Resolve(string className)
        {
            Type type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null)
            {
                // Unity throws AndroidJavaException for an unknown Java class; this stub throws
                // TypeLoadException.
                throw new TypeLoadException("No Java class " + className);
            }
            return type;
        }
    }
}
