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
    public static void Start()
    {
        Fresh();
        Engine.Start(Registry.FirstScene, typeof(StartUp).Assembly);
    }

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
