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

    /// <summary>Steps frames at a real pace (for replies from a server) until the condition holds or the seconds are over.</summary>
    protected static bool WaitReal(Func<bool> condition, double seconds)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.UtcNow > end) return false;
            Engine.Step();
            System.Threading.Thread.Sleep(5);
        }
        return true;
    }

    public void Dispose()
    {
        Engine.Reset(prefsFolder);
        if (Directory.Exists(prefsFolder)) Directory.Delete(prefsFolder, true);
    }
}
