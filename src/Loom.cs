/*
 * Runs actions on the .NET thread pool and counts how many are still running; instance points at
 * the last Loom to awake until that one is destroyed.
 */
using System;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
    public static Loom instance;
    int numThreads;

    private void Awake()
    {
        instance = this;
    }

    public Thread RunAsync(Action a)
    {
        Interlocked.Increment(ref numThreads);
        ThreadPool.QueueUserWorkItem(RunAction, a);
        return null;
    }

    public void RunAction(object action)
    {
        try
        {
            ((Action)action)();
        }
        catch
        {

        }
        finally
        {
            // In finally so the count drops even when the action throws.
            Interlocked.Decrement(ref numThreads);
        }

    }

    private void OnDestroy()
    {
        instance = null;
    }

}
