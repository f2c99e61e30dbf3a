// Stand-in for Unity's Application: level loading (scenes are not written: a load keeps only DontDestroyOnLoad objects and records the name), data paths and the platform.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        internal static string m_LoadedLevelName = string.Empty;

        public static string loadedLevelName
        {
            get { return m_LoadedLevelName; }
        }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZombieShooter");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static bool isQuitting { get; private set; }

        public static void LoadLevel(string name)
        {
            EngineLoop.LoadLevel(name, false);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return EngineLoop.LoadLevel(levelName, true);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        // The phone pauses the game as it closes it (OnApplicationPause(true)), then the game ends.
        public static void Quit()
        {
            EngineLoop.Broadcast("OnApplicationPause", true);
            isQuitting = true;
            Debug.Log("Application quit");
        }

        internal static void Reset()
        {
            m_LoadedLevelName = string.Empty;
            isQuitting = false;
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }
}
