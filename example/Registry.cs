using System;
using UnityStandIn;

/// <summary>
/// The registry (design.md): what the missing scenes and prefabs hold that the code cannot do without,
/// which components each object carries and the names and counts the code reads.
/// </summary>
public static class Registry
{
    public const string FirstScene = "StartUp";

    public static void Install()
    {
        Engine.Scenes[FirstScene] = () => Engine.Build("StartUp", typeof(StartUp), typeof(Login));
        Engine.Scenes["GameMain"] = () => { };
    }
}
