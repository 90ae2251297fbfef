using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game through the host, with a save file of its own, and drives it by the host's commands.
public abstract class GameTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter error = Console.Error;

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        Console.SetError(log);
        Host.Boot();
    }

    // What the game wrote to standard error: sounds, prints and exceptions.
    protected string Log
    {
        get { return log.ToString(); }
    }

    protected static string Run(params string[] commands)
    {
        return string.Concat(commands.Select(Host.Execute));
    }

    // From the menu into a level, which Shift+U unlocks first; its objects have started.
    protected static void Play(int level)
    {
        if (level > 1)
        {
            Run("wait 0.02 LeftShift U");
        }
        Run("click Play", "wait 0.02", "click Level" + level, "wait 0.04");
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static Vector3 Position(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    protected static void Near(float expected, float actual, float tolerance = 0.1f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    protected int Count(string logLine)
    {
        return Log.Split('\n').Count(l => l == logLine);
    }

    public void Dispose()
    {
        Console.SetError(error);
        File.Delete(PlayerPrefs.path);
        Assert.DoesNotContain("Exception", Log);
    }
}
