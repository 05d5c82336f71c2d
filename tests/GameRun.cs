using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using FrameWork;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the start does, each test from a fresh engine, save folder and singletons.</summary>
public static class GameRun
{
    static List<(FieldInfo, object)> initial;

    /// <summary>Lists and arrays are copied, so a test's changes never reach the saved start values.</summary>
    static object Copy(object value) =>
        value is Array a ? a.Clone() : value is IList list && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), list) : value;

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

    /// <summary>Starts a match from the lobby and runs past loading, the camera flight and READY/GO.</summary>
    public static Player StartMatch(Action seed = null)
    {
        Lobby(seed);
        Engine.Click(Engine.FindPath("Canvas/MainPanel/startBtn"));
        Engine.RunSeconds(10);
        return UnityEngine.GameObject.Find("GameCar_0").GetComponent<Player>();
    }

    /// <summary>Knocks a car into the water, so the player's car leads, and runs the clock out.</summary>
    public static void WinMatch(Action seed = null)
    {
        Player player = StartMatch(seed);
        Engine.Contact(player.gameObject, UnityEngine.GameObject.Find("EnemyCar_1"));
        Engine.Contact(UnityEngine.GameObject.Find("EnemyCar_1"), UnityEngine.GameObject.Find("Map/Water"));
        Engine.RunSeconds(Singleton<GameData>.Instance.RetainTime + 0.05f);
    }

    public static T Find<T>(string path) => Engine.FindPath(path).GetComponent<T>();

    public static string Text(string path) => Find<UnityEngine.UI.Text>(path).text;

    public static void Fresh()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
            Path.Combine(Path.GetTempPath(), "carbattle-tests", Guid.NewGuid().ToString("N")));
        // The game's static state starts again as in a new process, from a copy taken before any test ran.
        if (initial == null)
        {
            initial = new List<(FieldInfo, object)>();
            foreach (Type t in typeof(StartUp).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly) initial.Add((f, Copy(f.GetValue(null))));
                }
            }
        }
        foreach ((FieldInfo f, object value) in initial) f.SetValue(null, Copy(value));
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
