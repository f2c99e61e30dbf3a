// Test helper: a fresh engine world with its own prefs folder for each test, and tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, dataPath);
        EngineLoop.Reset();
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
