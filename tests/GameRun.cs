using System;
using System.IO;
using System.Reflection;
using FrameWork;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the start does, each test from a fresh engine, save folder and singletons.</summary>
public static class GameRun
{
    /// <summary>Starts the game as the start does; seed runs first, on the fresh save folder.</summary>
    public static void Start(Action seed = null)
    {
        Fresh();
        seed?.Invoke();
        Engine.Start(Registry.FirstScene, typeof(StartUp).Assembly);
    }

    /// <summary>Starts the game and runs frames until the lobby has loaded and started.</summary>
    public static void Lobby(Action seed = null)
    {
        Start(seed);
        Engine.RunFrames(5);
    }

    public static T Find<T>(string path) => Engine.FindPath(path).GetComponent<T>();

    public static string Text(string path) => Find<UnityEngine.UI.Text>(path).text;

    public static void Fresh()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
            Path.Combine(Path.GetTempPath(), "carbattle-tests", Guid.NewGuid().ToString("N")));
        foreach (Type t in typeof(StartUp).Assembly.GetTypes())
        {
            Type b = t.BaseType;
            if (b != null && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
        Registry.Install();
    }
}
