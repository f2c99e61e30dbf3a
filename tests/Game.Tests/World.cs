// Test helper: a fresh engine world with its own prefs folder for each test, and tests run one at a time. Each test
// also starts as a new run of the program: the game's static fields hold what they hold when the program starts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }
}
