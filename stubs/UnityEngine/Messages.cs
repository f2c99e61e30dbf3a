// Part of the engine stand-in: finds and calls a script's methods by name, private ones too, as Unity does for its callbacks and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        public static MethodInfo Find(Type type, string methodName)
        {
            string key = type.AssemblyQualifiedName + "#" + methodName;
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[key] = found;
            return found;
        }

        public static object Call(object target, MethodInfo method, object value)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                args = new object[] { value == null && type.IsValueType ? Activator.CreateInstance(type) : value };
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public static bool Call(MonoBehaviour target, string methodName)
        {
            MethodInfo method = Find(target.GetType(), methodName);
            if (method == null)
            {
                return false;
            }
            object result = Call(target, method, null);
            System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
            if (routine != null && target.m_GameObject.activeInHierarchy)
            {
                EngineLoop.StartCoroutine(target, routine);
            }
            return true;
        }

        public static bool Send(GameObject go, string methodName, object value)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if (script == null || script.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method = Find(script.GetType(), methodName);
                if (method != null)
                {
                    received = true;
                    object result = Call(script, method, value);
                    System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
                    if (routine != null && go.activeInHierarchy)
                    {
                        EngineLoop.StartCoroutine(script, routine);
                    }
                }
            }
            return received;
        }
    }
}
