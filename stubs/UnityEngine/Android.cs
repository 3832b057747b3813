// Stand-in for Unity's bridge to the Android Java side. A Java class is looked up by name among
// the loaded .NET types (the host holds the activity), and its methods are called by name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected object instance;
        protected Type type;

        internal AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }

        public T Call<T>(string methodName, params object[] args)
        {
            MethodInfo m = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return (T)m.Invoke(m.IsStatic ? null : instance, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null) { }

        static Type Find(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className);
                if (t != null) return t;
            }
            throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (f == null) throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            object value = f.GetValue(null);
            return (T)(object)new AndroidJavaObject(value.GetType(), value);
        }
    }
}
