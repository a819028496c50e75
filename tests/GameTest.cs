using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Resets the engine stand-in before each test, with its prefs in a temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        UnityEngine.Debug.ToConsole = false;
        UnityEngine.Random.InitState(7);
        Engine.Reset(prefsFolder);
    }

    public void Dispose()
    {
        Engine.Reset(prefsFolder);
        if (Directory.Exists(prefsFolder)) Directory.Delete(prefsFolder, true);
    }
}
