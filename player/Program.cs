// The start: does the Unity player's part for the game's first scene. It makes the splash scene's objects
// (GameSplash and what its fields point at, the AudioManager and the video controllers), then runs frames until the splash is gone; or,
// given an input file, plays its lines: the stand-in for the touchscreen and the look at it.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    private const int MaxFrames = 1000;

    public static int Main(string[] args)
    {
        GameSplash splash = Start();
        if (args.Length > 0)
        {
            foreach (string line in File.ReadAllLines(args[0]))
            {
                Execute(line);
            }
            PlayerPrefs.Save();
            return 0;
        }
        int frames = 0;
        while (splash != null && !Application.isQuitting && frames < MaxFrames)
        {
            EngineLoop.Step();
            frames++;
        }
        if (splash == null)
        {
            Debug.Log("Splash gone after " + frames + " frames, level " + Application.loadedLevelName);
        }
        else
        {
            Debug.Log("Splash still up after " + frames + " frames, level " + Application.loadedLevelName);
        }
        PlayerPrefs.Save();
        return 0;
    }

    // The player's start: a fresh world, the game's server stand-in (unless GAME_SERVER names one, or "off" for none),
    // which keeps what it is sent beside the profile, the builders of the levels the game loads, and the first scene.
    public static GameSplash Start()
    {
        EngineLoop.Reset();
        if (Environment.GetEnvironmentVariable(WWW.GameServerVariable) == null)
        {
            string kept = Path.Combine(Application.persistentDataPath, "server");
            Environment.SetEnvironmentVariable(WWW.GameServerVariable, new GameServer.Server(Path.Combine(AppContext.BaseDirectory, "data"), kept).Start(0));
        }
        Levels.Register();
        return MakeSplashScene();
    }

    // One line of an input file. Each input reaches the game in the next frame, as a touch does.
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#") || Application.isQuitting)
        {
            return;
        }
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                float end = Time.realtimeSinceStartup + Number(words[1]);
                while (Time.realtimeSinceStartup < end && !Application.isQuitting)
                {
                    EngineLoop.Step();
                }
                return;
            case "click":
                Target(rest)?.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "press":
            case "release":
                Target(rest)?.SendMessage("OnPress", words[0] == "press", SendMessageOptions.DontRequireReceiver);
                break;
            case "drag":
                Vector2 delta = new Vector2(Number(words[words.Length - 2]), Number(words[words.Length - 1]));
                Target(string.Join(" ", words, 1, words.Length - 3))?.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "touch":
                Input.Touch(Number(words[1]), Number(words[2]));
                EngineLoop.Step();
                break;
            case "show":
                Show(rest);
                return;
            case "type":
                Phone.Type(rest);
                break;
            case "answer":
                Phone.Answer(int.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            default:
                throw new ArgumentException("Unknown input line: " + line);
        }
        EngineLoop.Step();
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // The active object at PATH; none: that line is printed and the input reaches nothing, like a tap where nothing is.
    private static GameObject Target(string path)
    {
        GameObject target = GameObject.Find(path);
        if (target == null)
        {
            Debug.Log("No active object at " + path);
        }
        return target;
    }

    // Prints the active objects under PATH (every scene root without one), each label's text, sprite and fill, and alpha.
    private static void Show(string path)
    {
        StringBuilder text = new StringBuilder();
        if (path.Length > 0)
        {
            GameObject target = Target(path);
            if (target == null)
            {
                return;
            }
            Show(target.transform, 0, text);
        }
        else
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (go.transform.parent == null)
                {
                    Show(go.transform, 0, text);
                }
            }
        }
        Debug.Log(text.ToString().TrimEnd());
    }

    private static void Show(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        text.Append(' ', depth * 2).Append(t.name);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null)
        {
            text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"').Append(label.alpha < 1f ? " alpha " + label.alpha.ToString("0.##", CultureInfo.InvariantCulture) : string.Empty);
        }
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null)
        {
            text.Append(" [").Append(sprite.spriteName).Append(sprite.fillAmount < 1f ? " " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : string.Empty).Append(sprite.alpha < 1f ? " alpha " + sprite.alpha.ToString("0.##", CultureInfo.InvariantCulture) : string.Empty).Append(']');
        }
        text.Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1, text);
        }
    }

    // The scene as Unity loads it: every object made and wired first, then all of them woken together.
    private static GameSplash MakeSplashScene()
    {
        GameObject audio = new GameObject("AudioManager");
        audio.SetActive(false);
        audio.AddComponent<AudioManager>();

        GameObject root = new GameObject("GameSplash");
        root.SetActive(false);
        GameSplash splash = root.AddComponent<GameSplash>();

        GameObject panel = Child("Panel", root);
        panel.AddComponent<UIPanel>();
        splash.panelTweener = panel.AddComponent<TweenUIPanel>();
        splash.panelTweener.enabled = false;
        splash.circleTrans = Child("Circle", panel).transform;
        splash.newSplashObj = Child("NewSplash", panel);
        splash.newSplashObj.SetActive(false);
        splash.oldSplashObj = Child("OldSplash", panel);

        GameObject gameLoader = Child("GameStgLoader", root);
        gameLoader.SetActive(false);
        splash.gameLoader = gameLoader.AddComponent<GameStgLoader>();
        GameObject menuLoader = Child("MenuLoader", root);
        menuLoader.SetActive(false);
        splash.menuLoader = menuLoader.AddComponent<MenuLoader>();

        SplashServices.Make();
        audio.SetActive(true);
        root.SetActive(true);
        return splash;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
