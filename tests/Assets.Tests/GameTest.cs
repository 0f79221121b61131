using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, fresh game statics and an empty save folder, set up as the Player sets them up.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        ResetStatics();
        SWS.WaypointManager.Paths.Clear(); // the plug-in's registry: Host.Reset destroys the paths without their OnDestroy
        Player.Setup(saveDir);
        Host.SceneLoaded += Player.BuildScene;
    }

    public void Dispose() { if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true); }

    /// <summary>The game keeps singletons and tables in statics: clear them and rerun their initializers.</summary>
    protected static void ResetStatics()
    {
        foreach (var type in typeof(Manager).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral) f.SetValue(null, null);
            if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
        }
    }

    /// <summary>What the run writes to the console (engine log and native stand-in calls).</summary>
    protected static string Logged(Action run)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { run(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    /// <summary>Boots as the Player does and waits for the first level's scene.</summary>
    protected void Boot(Language language = Language.CNS)
    {
        Player.BuildFirstScene(language);
        Host.Run(19f);
    }

    protected static void Press(KeyCode key)
    {
        Host.SetKey(key, true);
        Host.Step();
        Host.SetKey(key, false);
    }
}
