// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJavaRunnable): each call the game makes reaches AndroidPhone, which answers as a phone without the game's services would.
using System;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal readonly string m_ClassName;
        internal readonly object[] m_Args;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_Args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidPhone.Answer(this, methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(AndroidPhone.Answer(this, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidPhone.Answer(this, methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(AndroidPhone.Answer(this, methodName, args));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Convert<FieldType>(AndroidPhone.Field(this, fieldName));
        }

        private static T Convert<T>(object value)
        {
            return value is T ? (T)value : default(T);
        }

    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    return method.Invoke(this, args) as AndroidJavaObject;
                }
            }
            return null;
        }
    }
}
