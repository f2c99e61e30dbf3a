// Part of the engine stand-in: the scene's part of each level. The player and the tests register a builder per level name; the engine calls it when Application.LoadLevel/LoadLevelAsync finishes loading that level.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class LevelBuilders
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string levelName, Action build)
        {
            builders[levelName] = build;
        }

        // Builds the description file Resources/<resourcesPath>.prefab straight into the scene: all its objects made and wired first, then woken together.
        public static GameObject Instantiate(string resourcesPath)
        {
            string file = Path.Combine(Resources.Folder, resourcesPath + ".prefab");
            if (!File.Exists(file))
            {
                Debug.LogError("LevelBuilders: no description " + resourcesPath);
                return null;
            }
            GameObject root = Descriptions.Build(file);
            EngineLoop.Adopt(root);
            return root;
        }

        internal static void Build(string levelName)
        {
            Action build;
            if (builders.TryGetValue(levelName, out build))
            {
                build();
            }
        }
    }
}
