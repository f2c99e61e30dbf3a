// Stand-in for Unity's Resources: text assets and prefab description files are read from the game's Resources folder (copied beside the build); any other asset loads as a blank placeholder of its name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (!loaded.TryGetValue(key, out asset) || asset == null)
            {
                asset = LoadAsset(path, systemTypeInstance);
                loaded[key] = asset;
            }
            return asset;
        }

        private static Object LoadAsset(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type) && File.Exists(Path.Combine(Folder, path + ".prefab")))
            {
                return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            }
            return LoadFrom(Folder, path, type);
        }


        internal static Object LoadFrom(string folder, string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string extension in textExtensions)
                {
                    string file = Path.Combine(folder, path + extension);
                    if (File.Exists(file))
                    {
                        TextAsset text = new TextAsset(File.ReadAllBytes(file));
                        text.name = name;
                        return text;
                    }
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            string prefab = Path.Combine(folder, path + ".prefab");
            if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && File.Exists(prefab))
            {
                GameObject root = Descriptions.Build(prefab);
                return type == typeof(Object) || type == typeof(GameObject) ? root : (Object)root.GetComponent(type);
            }
            return Placeholder(name, type);
        }

        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true);
                if (type == typeof(Object) || type == typeof(GameObject))
                {
                    return go;
                }
                return go.AddComponent(type);
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static void Reset()
        {
            loaded.Clear();
        }
    }
}
