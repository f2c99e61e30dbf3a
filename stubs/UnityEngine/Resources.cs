// Stand-in for Unity's Resources: text assets are read from the data files that ship in the game's Resources folder (copied beside the build); any other asset loads as a blank placeholder of its name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private static string Folder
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
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string extension in textExtensions)
                {
                    string file = Path.Combine(Folder, path + extension);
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
