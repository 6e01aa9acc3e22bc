// Stand-in for Unity's bridge to Java (AndroidJavaObject, AndroidJavaClass), which no registry serves: a Java
// class name reaches, by reflection, the stand-in C# class of that full name in stubs/Android.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = Type.GetType(className);
            if (type == null)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Call(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)type.GetField(fieldName).GetValue(null);
        }

        object Call(string methodName, object[] args)
        {
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            return method.Invoke(null, args);
        }
    }
}
