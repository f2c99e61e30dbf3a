// Test helper: a fresh engine world with its own prefs folder for each test, and tests run one at a time. Each test
// also starts as a new run of the program: the game's static fields hold what they hold when the program starts.
// Below, the helpers the test classes share: later starts, stages, input lines and what they print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    private const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static Dictionary<FieldInfo, object> atStart;

    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, dataPath);
        // one game's server stand-in for the whole run, which keeps nothing beyond it (the player's keeps its data in
        // the profile's folder)
        if (Environment.GetEnvironmentVariable(WWW.GameServerVariable) == null)
        {
            Environment.SetEnvironmentVariable(WWW.GameServerVariable, new GameServer.Server(Path.Combine(AppContext.BaseDirectory, "data")).Start(0));
        }
        EngineLoop.Reset();
        NewRun();
    }

    // The game's statics as a new run of the program finds them (the prefs folder stays: a later start).
    protected static void NewRun()
    {
        if (atStart == null)
        {
            atStart = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GameSplash).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute), false))
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(Statics))
                {
                    if (!f.IsLiteral && !f.IsDefined(typeof(CompilerGeneratedAttribute), false))
                    {
                        atStart[f] = Copy(f.GetValue(null));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in atStart)
        {
            object now = field.Key.GetValue(null);
            if (!field.Key.IsInitOnly)
            {
                field.Key.SetValue(null, Copy(field.Value));
            }
            else if (now is IList && !(now is Array))
            {
                ((IList)now).Clear();
                foreach (object item in (IList)field.Value)
                {
                    ((IList)now).Add(item);
                }
            }
            else if (now is IDictionary)
            {
                ((IDictionary)now).Clear();
                foreach (DictionaryEntry item in (IDictionary)field.Value)
                {
                    ((IDictionary)now).Add(item.Key, item.Value);
                }
            }
            else if (now is Array)
            {
                Array.Copy((Array)field.Value, (Array)now, ((Array)now).Length);
            }
        }
    }

    // Collections are kept and given back as copies, so that what a test puts in them goes with it.
    private static object Copy(object value)
    {
        if (value is Array)
        {
            return ((Array)value).Clone();
        }
        if (value is IList || value is IDictionary)
        {
            Type type = value.GetType();
            if (type.GetConstructor(Type.EmptyTypes) == null)
            {
                return value;
            }
            object copy = Activator.CreateInstance(type);
            if (value is IList)
            {
                foreach (object item in (IList)value)
                {
                    ((IList)copy).Add(item);
                }
            }
            else
            {
                foreach (DictionaryEntry item in (IDictionary)value)
                {
                    ((IDictionary)copy).Add(item.Key, item.Value);
                }
            }
            return copy;
        }
        return value;
    }

    // A later start of the program: the profile loaded, set as the test needs it and saved, then Restart (wait: the
    // 2 s in which the splash loads the menu; an example file waits them itself).
    protected static void LaterStart(Action profile = null, bool wait = true)
    {
        NewRun();
        Profile.LoadAll();
        if (profile != null)
        {
            profile();
        }
        Profile.UpdateAll();
        PlayerPrefs.Save();
        Restart(wait);
    }

    // The program ended (its world gone, the prefs it saved kept) and started again.
    protected static void Restart(bool wait = true)
    {
        EngineLoop.Reset();
        NewRun();
        Program.Start();
        if (wait)
        {
            Play("wait 2");
        }
    }

    // A stage as the missions screen starts it (the splash's AudioManager kept): the _gameLoader level (GameLoader and
    // the stage's loader), the map level, the hero with his guns (their damage times dmgReduce) and the stage.
    protected static LogicRoot LoadStage(CMissionName mission, int map, string stage, int reward, float dmgReduce, string gun1 = "M629", string gun2 = "")
    {
        new GameObject("AudioManager").AddComponent<AudioManager>();
        StageLevels.Register();
        GameStgLoader.missionName = mission;
        GameStgLoader.mapIndex = map;
        GameStgLoader.stgConfig = new StgDataConfigure { configureName = stage };
        GameStgLoader.baseReward = reward;
        GameWeaponController.gun1Name = gun1;
        GameWeaponController.gun2Name = gun2;
        GameWeaponController.isGun2Right = gun2.Length > 0;
        GameWeaponController.dmgReduce = dmgReduce;
        GameWeaponController.gun1Reduce = 1f;
        Application.LoadLevel("_gameLoader");
        RunUntil(() => UnityEngine.Object.FindObjectOfType<LogicRoot>() != null && HeroController.INSTANCE != null && HeroController.INSTANCE.weaponController.isLoadEnd, 2f);
        return UnityEngine.Object.FindObjectOfType<LogicRoot>();
    }

    // The input lines played as the player plays a file's lines.
    protected static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Execute(line);
        }
    }

    // What the game prints while these lines are played (or while act runs).
    protected static string Output(params string[] lines)
    {
        return Output(() => Play(lines));
    }

    protected static string Output(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // Frames (EngineLoop.Step, or step) until done, which must come within that many seconds of the frames' real time.
    protected static void RunUntil(Func<bool> done, float seconds, Action step = null)
    {
        step = step ?? EngineLoop.Step;
        float end = Time.realtimeSinceStartup + seconds;
        while (!done() && Time.realtimeSinceStartup < end)
        {
            step();
        }
        Assert.True(done());
    }

    // The README's example input file of that name (player/examples).
    protected static string Example(string name)
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "player", "examples")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "player", "examples", name);
    }

    // The player on this test's prefs folder, playing that example file (none: the start alone); what it prints.
    protected string RunPlayer(string example = null)
    {
        string args = "\"" + typeof(Program).Assembly.Location + "\"";
        if (example != null)
        {
            args += " \"" + Example(example) + "\"";
        }
        ProcessStartInfo start = new ProcessStartInfo("dotnet", args);
        start.RedirectStandardOutput = true;
        start.Environment[Application.PersistentDataPathVariable] = dataPath;
        using (Process player = Process.Start(start))
        {
            string output = player.StandardOutput.ReadToEnd();
            player.WaitForExit();
            Assert.Equal(0, player.ExitCode);
            Assert.DoesNotContain("Exception", output);
            return output;
        }
    }

    // Whether the object at that path is shown (active); the text of its label.
    protected static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    protected static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    protected static int CurrentTag
    {
        get { return Menu.INSTANCE.currentMenuTag; }
    }

    // What the game's server keeps under that key of that app's cache; Keep puts it there.
    protected static string Kept(string app, string key)
    {
        using (HttpClient client = new HttpClient())
        {
            return client.GetStringAsync(Environment.GetEnvironmentVariable(WWW.GameServerVariable) + "/webcache/" + app + "/q?k=" + key).Result;
        }
    }

    protected static void Keep(string app, string key, string body)
    {
        using (HttpClient client = new HttpClient())
        {
            client.PostAsync(Environment.GetEnvironmentVariable(WWW.GameServerVariable) + "/webcache/" + app + "/i?k=" + key, new StringContent(body)).Result.EnsureSuccessStatusCode();
        }
    }

    // A message to the stage HUD's control (GameMenu/Controller/path), then a frame.
    protected static void Input(string message, string path, object value)
    {
        GameObject.Find("GameMenu/Controller/" + path).SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        EngineLoop.Step();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }
}
