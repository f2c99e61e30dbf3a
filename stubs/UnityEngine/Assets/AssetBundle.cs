// Stand-in for Unity's AssetBundle: the game's bundles are not shipped, so a bundle is blank and its assets load as blank placeholders of their names.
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
            request.asset = m_Unloaded ? null : Resources.Placeholder(name, type);
            return request;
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
