// Stand-in for Unity's platform services: Random, the player's platform, vibration, the Android bridge
// (there is no Java VM here, so calls are recorded and do nothing) and the editor attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static float value => (float)source.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : source.Next(min, max);
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer, tvOS }

    public static class Handheld
    {
        public static int vibrations;
        public static void Vibrate() => vibrations++;
    }

    public class AndroidJavaObject : IDisposable
    {
        public readonly List<string> calls = new List<string>();
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) => calls.Add(methodName);
        public void Dispose() { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
