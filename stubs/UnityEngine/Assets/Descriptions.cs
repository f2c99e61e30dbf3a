// Part of the engine stand-in: builds a prefab description file (JSON: objects, components, field values and references) into an inactive asset tree, as Unity holds a prefab asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Descriptions
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // References are set after the whole tree exists, so they may point forward.
        public static GameObject Build(string file)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = MakeObject(doc.RootElement, null, fields, file);
                foreach (KeyValuePair<Component, JsonElement> pair in fields)
                {
                    SetFields(pair.Key, pair.Value, root, file);
                }
                return root;
            }
        }

        private static GameObject MakeObject(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields, string file)
        {
            GameObject go = new GameObject(e.GetProperty("name").GetString(), true);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            JsonElement v;
            if (e.TryGetProperty("active", out v))
            {
                go.m_ActiveSelf = v.GetBoolean();
            }
            if (e.TryGetProperty("tag", out v))
            {
                go.tag = v.GetString();
            }
            if (e.TryGetProperty("layer", out v))
            {
                go.layer = v.GetInt32();
            }
            if (e.TryGetProperty("position", out v))
            {
                go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), go);
            }
            if (e.TryGetProperty("rotation", out v))
            {
                go.transform.localRotation = (Quaternion)Convert(v, typeof(Quaternion), go);
            }
            if (e.TryGetProperty("scale", out v))
            {
                go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), go);
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogError(file + ": no component type " + typeName);
                        continue;
                    }
                    Component component = go.AddComponent(type);
                    JsonElement enabled;
                    if (c.TryGetProperty("enabled", out enabled))
                    {
                        Behaviour behaviour = component as Behaviour;
                        if (behaviour != null)
                        {
                            behaviour.m_Enabled = enabled.GetBoolean();
                        }
                        else
                        {
                            Set(component, "enabled", enabled, go, file);
                        }
                    }
                    JsonElement values;
                    if (c.TryGetProperty("fields", out values))
                    {
                        fields.Add(new KeyValuePair<Component, JsonElement>(component, values));
                    }
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement child in v.EnumerateArray())
                {
                    MakeObject(child, go.transform, fields, file);
                }
            }
            return go;
        }

        private static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (string fullName in new[] { name, "UnityEngine." + name })
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = assembly.GetType(fullName);
                    if (t != null && typeof(Component).IsAssignableFrom(t))
                    {
                        types[name] = t;
                        return t;
                    }
                }
            }
            return null;
        }

        private static void SetFields(object target, JsonElement values, GameObject root, string file)
        {
            foreach (JsonProperty p in values.EnumerateObject())
            {
                Set(target, p.Name, p.Value, root, file);
            }
        }

        // Fields as Unity's scene holds them (public or [SerializeField]); on engine and plugin types also settable properties.
        private static void Set(object target, string name, JsonElement value, GameObject root, string file)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool gameType = t.Assembly.GetName().Name == "Assembly-CSharp";
                try
                {
                    FieldInfo f = t.GetField(name, Members);
                    if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        f.SetValue(target, Convert(value, f.FieldType, root));
                        return;
                    }
                    PropertyInfo p = gameType ? null : t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    if (p != null && p.GetSetMethod() != null)
                    {
                        p.SetValue(target, Convert(value, p.PropertyType, root));
                        return;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(file + ": " + target.GetType().Name + "." + name + ": " + e.Message);
                    return;
                }
            }
            Debug.LogError(file + ": " + target.GetType().Name + " has no field " + name);
        }

        private static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(Material) && v.ValueKind == JsonValueKind.Object)
            {
                // a material of the prefab's own: its shader, by name
                return new Material(Shader.Find(v.GetProperty("shader").GetString()));
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return Reference(v.GetString(), t, root);
            }
            if (t == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (t == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                Array array = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
                int i = 0;
                foreach (JsonElement element in v.EnumerateArray())
                {
                    array.SetValue(Convert(element, t.GetElementType(), root), i++);
                }
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement element in v.EnumerateArray())
                {
                    list.Add(Convert(element, t.GetGenericArguments()[0], root));
                }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Array && t == typeof(AnimationCurve))
            {
                List<Keyframe> keys = new List<Keyframe>();
                foreach (JsonElement key in v.EnumerateArray())
                {
                    float[] k = Numbers(key);
                    keys.Add(k.Length >= 4 ? new Keyframe(k[0], k[1], k[2], k[3]) : new Keyframe(k[0], k[1]));
                }
                return new AnimationCurve(keys.ToArray());
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                float[] n = Numbers(v);
                Func<int, float> at = i => i < n.Length ? n[i] : 0f;
                if (t == typeof(Vector2))
                {
                    return new Vector2(at(0), at(1));
                }
                if (t == typeof(Vector3))
                {
                    return new Vector3(at(0), at(1), at(2));
                }
                if (t == typeof(Vector4))
                {
                    return new Vector4(at(0), at(1), at(2), at(3));
                }
                if (t == typeof(Quaternion))
                {
                    return n.Length >= 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(at(0), at(1), at(2));
                }
                if (t == typeof(Color))
                {
                    return new Color(at(0), at(1), at(2), n.Length >= 4 ? n[3] : 1f);
                }
                if (t == typeof(Rect))
                {
                    return new Rect(at(0), at(1), at(2), at(3));
                }
            }
            if (v.ValueKind == JsonValueKind.Number)
            {
                // LayerMask and the like: a number through the type's conversion from int.
                MethodInfo implicitInt = t.GetMethod("op_Implicit", new[] { typeof(int) });
                if (implicitInt != null && implicitInt.ReturnType == t)
                {
                    return implicitInt.Invoke(null, new object[] { v.GetInt32() });
                }
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object nested = NewSerialized(t);
                SetFields(nested, v, root, root.name);
                return nested;
            }
            throw new FormatException("can't make a " + t.Name + " of " + v.GetRawText());
        }

        // A serialized class made as Unity's serializer makes it: one without a parameterless constructor runs none.
        internal static object NewSerialized(Type t)
        {
            return t.IsValueType || t.GetConstructor(Members & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        private static float[] Numbers(JsonElement v)
        {
            List<float> numbers = new List<float>();
            foreach (JsonElement n in v.EnumerateArray())
            {
                numbers.Add(n.GetSingle());
            }
            return numbers.ToArray();
        }

        // "A/B" the object at that path below the root ("" the root), "A/B:Type" its component, "@Res/Path" a Resources asset, "@@Bundle/asset" a bundle asset.
        private static Object Reference(string reference, Type t, GameObject root)
        {
            if (reference.StartsWith("@@"))
            {
                string rest = reference.Substring(2);
                int slash = rest.IndexOf('/');
                return AssetBundle.Blank(rest.Substring(0, slash)).Load(rest.Substring(slash + 1), t);
            }
            if (reference.StartsWith("@"))
            {
                return Resources.Load(reference.Substring(1), t);
            }
            string path = reference;
            Type component = null;
            int colon = reference.LastIndexOf(':');
            if (colon >= 0)
            {
                path = reference.Substring(0, colon);
                component = FindType(reference.Substring(colon + 1));
                if (component == null)
                {
                    throw new FormatException("no component type in " + reference);
                }
            }
            Transform target = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (target == null)
            {
                throw new FormatException("no object at " + path);
            }
            if (component != null)
            {
                return target.GetComponent(component);
            }
            if (t == typeof(GameObject) || t == typeof(Object))
            {
                return target.gameObject;
            }
            return target.GetComponent(t);
        }
    }
}
