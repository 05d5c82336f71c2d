// Stand-in for XLua: LuaEnv, LuaTable and LuaFunction hand the Lua to MoonSharp, a pure-managed Lua
// interpreter from NuGet. "require" asks the loaders added with AddLoader, as XLua does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Loaders;

namespace XLua
{
    public delegate byte[] CustomLoader(ref string filepath);

    public class LuaEnv : IDisposable
    {
        readonly Script script = new Script(CoreModules.Preset_Complete);
        readonly List<CustomLoader> loaders = new List<CustomLoader>();

        /// <summary>
        /// MoonSharp takes the engine stand-in's UnityEngine types for Unity and tries Unity's script loader; this is
        /// not Unity, so it is told so before its first script, and runs with the loader below.
        /// </summary>
        static LuaEnv()
        {
            Type detector = typeof(Script).Assembly.GetType("MoonSharp.Interpreter.Platforms.PlatformAutoDetector");
            detector.GetMethod("AutoDetectPlatformFlags", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            detector.GetProperty("IsRunningOnUnity").SetValue(null, false);
        }

        public LuaEnv()
        {
            script.Options.ScriptLoader = new Loader(loaders);
            Global = new LuaTable(script.Globals);
        }

        public LuaTable Global { get; }

        public void AddLoader(CustomLoader loader) => loaders.Add(loader);

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            DynValue result = script.DoString(chunk, env?.table, chunkName);
            return LuaFunction.ToObjects(result);
        }

        public LuaTable NewTable() => new LuaTable(new Table(script));

        /// <summary>
        /// Does nothing in this stub, unlike XLua, whose LuaEnv.Dispose closes the Lua state it
        /// created.
        /// </summary>
        public void Dispose() { }

        sealed class Loader : ScriptLoaderBase
        {
            readonly List<CustomLoader> loaders;

            public Loader(List<CustomLoader> loaders)
            {
                this.loaders = loaders;
                ModulePaths = new[] { "?" };
            }

            byte[] Find(string name)
            {
                foreach (CustomLoader loader in loaders)
                {
                    string file = name;
                    // A loader may rewrite file through the ref parameter. XLua uses the rewritten
                    // path as the chunk's name, but this stub drops the change.
                    byte[] bytes = loader(ref file);
                    if (bytes != null) return bytes;
                }
                return null;
            }

            public override bool ScriptFileExists(string name) => Find(name) != null;

            public override object LoadFile(string file, Table globalContext) =>
                Encoding.UTF8.GetString(Find(file) ?? throw new ScriptRuntimeException("module '" + file + "' not found"));
        }
    }

    public class LuaTable : IDisposable
    {
        internal readonly Table table;

        internal LuaTable(Table table) { this.table = table; }

        public T Get<T>(string key)
        {
            DynValue v = table.Get(key);
            if (typeof(T) == typeof(LuaTable)) return (T)(object)(v.Table == null ? null : new LuaTable(v.Table));
            if (typeof(T) == typeof(LuaFunction)) return (T)(object)(v.Function == null ? null : new LuaFunction(v.Function));
            return v.IsNil() ? default(T) : v.ToObject<T>();
        }

        public void Dispose() { }
    }

    public class LuaFunction : IDisposable
    {
        readonly Closure function;

        internal LuaFunction(Closure function) { this.function = function; }

        public object[] Call(params object[] args) =>
            ToObjects(function.Call(args.Select(a => a is LuaTable t ? t.table : a).ToArray()));

        internal static object[] ToObjects(DynValue v)
        {
            if (v.Type == DataType.Tuple) return v.Tuple.Select(x => x.ToObject()).ToArray();
            return v.IsVoid() ? new object[0] : new[] { v.ToObject() };
        }

        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class LuaCallCSharpAttribute : Attribute { }

    public enum HotfixFlag { Stateless }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HotfixAttribute : Attribute
    {
        public HotfixAttribute(HotfixFlag flag) { }
    }
}
