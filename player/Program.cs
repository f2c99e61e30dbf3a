// The start: does the Unity player's part for the game's first scene. It makes the splash scene's objects
// (GameSplash and what its fields point at, and the AudioManager), then runs frames until the splash is gone.
using UnityEngine;

public static class Program
{
    private const int MaxFrames = 1000;

    public static int Main(string[] args)
    {
        EngineLoop.Reset();
        GameSplash splash = MakeSplashScene();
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
