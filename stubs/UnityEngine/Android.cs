/*
 * Stand-in for Unity's Android bridge on a device with no vendor SDK: each call is logged by its
 * given class, member and arguments, and returns the default of its type, except that an
 * AndroidJavaObject result is a new stand-in object.
 */
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_ClassName;

        public AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        protected T Answer<T>(string kind, string member, object[] args)
        {
            Debug.Log("AndroidJava " + kind + " " + m_ClassName + "." + member + "(" + string.Join(", ", args ?? new object[0]) + ")");
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + member);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Answer<object>("Call", methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>("Call", methodName, args);
        }

        public T Get<T>(string fieldName)
        {
            return Answer<T>("Get", fieldName, null);
        }

        // No native reference is held here, so there is nothing to release.
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>("GetStatic", fieldName, null);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>("CallStatic", methodName, args);
        }
    }
}
