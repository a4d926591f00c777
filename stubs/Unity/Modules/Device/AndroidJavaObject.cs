// Stand-in for the Unity engine (UnityEngine device APIs): plain, logs to stderr; see README.
using System;

namespace UnityEngine
{
    // No Java here: every call is logged; a Java object result is another plain object, other results are defaults.
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string JavaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            JavaName = className;
        }

        protected static T Answer<T>(string what)
        {
            Console.Error.WriteLine("[AndroidJava] " + what);
            return typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(what) : default;
        }

        public void Call(string methodName, params object[] args) => Answer<object>($"{JavaName}.{methodName}()");

        public T Call<T>(string methodName, params object[] args) => Answer<T>($"{JavaName}.{methodName}()");

        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>($"{JavaName}.{methodName}()");

        public T Get<T>(string fieldName) => Answer<T>($"{JavaName}.{fieldName}");

        public T GetStatic<T>(string fieldName) => Answer<T>($"{JavaName}.{fieldName}");

        public void Dispose()
        {
        }
    }
}
