using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the game through the example's scenes, in a save folder of its own.</summary>
sealed class Game : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    Host host;

    /// <summary>Starts at the splash and, unless told not to, waits into the game scene.</summary>
    public Game(bool toGameScene = true)
    {
        Debug.unityLogger.logEnabled = false;
        Start(toGameScene);
    }

    public void Start(bool toGameScene = true)
    {
        host = new Host(Dir);
        host.Start();
        if (toGameScene)
        {
            Run("wait 2.1");
        }
    }

    public string Config => Path.Combine(Dir, "config.xml");

    public string Run(string command) => host.Run(command);

    public void Wait(float seconds) => Run(FormattableString.Invariant($"wait {seconds}"));

    /// <summary>One frame.</summary>
    public void Frame() => Run("wait 0.02");

    public static GameObject Obj(string name) => EngineHost.SceneObjects.First(g => g.name == name);

    public static T Get<T>(string name) => Obj(name).GetComponent<T>();

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(Dir))
        {
            Directory.Delete(Dir, true);
        }
    }
}
