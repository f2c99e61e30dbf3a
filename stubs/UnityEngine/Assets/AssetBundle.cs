// Stand-in for Unity's AssetBundle: the game's bundles are not shipped; a bundle named B reads its assets from the folder Bundles/B beside the build (prefab description files and text assets), anything else loads as a blank placeholder of its name.
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private bool m_Unloaded;

        internal static AssetBundle Blank(string name)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = name;
            return bundle;
        }

        public static AssetBundle CreateFromFile(string path)
        {
            return Blank(Path.GetFileNameWithoutExtension(path));
        }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.m_Progress = 1f;
            request.asset = Load(name, type);
            return request;
        }

        public Object Load(string name, Type type)
        {
            return m_Unloaded ? null : Resources.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Bundles", this.name), name, type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Unloaded = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
