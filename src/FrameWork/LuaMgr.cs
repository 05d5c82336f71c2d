/*
 * Hosts one xLua environment and serves Lua source to it from AssetBundles under the data path's
 * lua folder. LoadLuaFile must run first: it maps every asset name in those bundles to its bundle,
 * and the loader registered in the constructor resolves each Lua require against that map. Scripts
 * are run with require. Their functions are called either as globals or as members of a table
 * named after the file's last path segment; for table calls, CallLuaFun passes the table as the
 * first argument. Clear unloads the mapped bundles and empties the map.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using XLua;


namespace FrameWork
{
    [LuaCallCSharp]
    public class LuaMgr : Singleton<LuaMgr>
    {
        private LuaEnv mLuaEnv;
        /// <summary>
        /// Starts as an empty table made in the constructor; CallTableLuaFun replaces it with the
        /// table of the file being called, then disposes it and sets it to null.
        /// </summary>
        private LuaTable mScriptEnv;

        //所有Lua脚本的ab包合集 
        private Dictionary<string, AssetBundle> luaAb = new Dictionary<string, AssetBundle>(100);

        public int a = 11;

        public LuaMgr()
        {
            mLuaEnv = new LuaEnv();
            // Registered before any require, so every require made through this environment can be
            // resolved by LuaLoader from the bundle map.
            mLuaEnv.AddLoader(LuaLoader);
            mScriptEnv = mLuaEnv.NewTable();
        }
        /// <summary>
        /// 加载Lua脚本
        /// </summary>
        public void LoadLuaFile()
        {
            //遍历脚本文件夹下所有的ab包
            foreach (var path in System.IO.Directory.GetFiles(Utils.DataPath + "/lua", "*.asset", System.IO.SearchOption.AllDirectories))
            {
                //加载ab包
                AssetBundle ab = AssetBundle.LoadFromFile(path);
                // Bundle asset names are lowercase project paths, so the removed prefix is
                // lowercased too; e.g. "assets/templua/base/mgr/uimgr.lua.bytes" becomes the key
                // "base/mgr/uimgr.lua.bytes".
                foreach (var item in ab.GetAllAssetNames())
                {
                    //处理文件路径，从而读取文件
                    string luaPath = item.Replace(string.Format("Assets/{0}/", "TempLua").ToLower(), "");

                    // A name already seen in an earlier bundle keeps that first bundle; later
                    // duplicates are ignored.
                    if (!luaAb.ContainsKey(luaPath))
                    {
                        luaAb.Add(luaPath, ab);
                    }

                }
            }

            // The entry scripts run only after the map is complete, because both calls require
            // files through LuaLoader.
            CallGlobleLuaFun("Main", "Main", "2342342342");
            CallTableLuaFun("Base/Mgr/UIMgr", "OpenUI");
        }

        /// <summary>
        /// XLua
        /// 加载Lua脚本的回调
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private byte[] LuaLoader(ref string file)
        {
            // Module names may use '_' as a separator: "Base_Mgr_UIMgr" becomes
            // "Base/Mgr/UIMgr.lua.bytes", which is lowercased for the lookup so it matches the
            // keys built in LoadLuaFile.
            string path = file.Replace('_', '/') + ".lua.bytes";
            luaAb.TryGetValue(path.ToLower(), out AssetBundle ab);
            if (ab == null)
            {
                // Returning null tells xLua that this loader has no such file.
                return null;
            }
            if (path.Contains("/"))
            {
                // The asset is loaded by file name only, e.g. "UIMgr.lua.bytes" for the path
                // above.
                path = path.Substring(path.LastIndexOf("/") + 1);
            }
            TextAsset ta = ab.LoadAsset<TextAsset>(path);
            // The script text is returned as UTF-8 bytes, the form an xLua loader returns.
            return Encoding.UTF8.GetBytes(ta.text);
        }

        /// <summary>
        /// 获取Lua中的table
        /// Lua文件只执行一次
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public LuaTable GetLuaTable(string filePath)
        {
            // require runs a file only the first time, so later calls just look the global up
            // again. The table must be a global named after the last path segment:
            // "Base/Mgr/UIMgr" yields the global UIMgr.
            mLuaEnv.DoString(string.Format("require '{0}'", filePath));
            string[] pathParts = filePath.Split('/');
            return mLuaEnv.Global.Get<LuaTable>(pathParts[pathParts.Length - 1]);
        }

        /// <summary>
        /// 调用全局的方法
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="funName"></param>
        /// <param name="args"></param>
        public void CallGlobleLuaFun(string filePath, string funName, params object[] args)
        {
            // The file is required first so that its global function exists before it is looked up
            // by name.
            mLuaEnv.DoString(string.Format("require '{0}'", filePath));
            LuaFunction fun = mLuaEnv.Global.Get<LuaFunction>(funName);
            CallLuaFun(fun, null, args);
        }

        /// <summary>
        /// 调用table类型的方法
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="funName"></param>
        /// <param name="args"></param>
        public void CallTableLuaFun(string filePath, string funName, params object[] args)
        {
            mScriptEnv = GetLuaTable(filePath);
            LuaFunction fun = mScriptEnv.Get<LuaFunction>(funName);
            CallLuaFun(fun, mScriptEnv, args);
            // Disposing releases only the C# reference; the table stays in Lua's globals and is
            // fetched again on the next call.
            mScriptEnv.Dispose();
            mScriptEnv = null;
        }

        /// <summary>
        /// Spreads args into fixed-arity Call overloads. A non-null table goes first, as the self
        /// argument of a function defined with ':'; for example, two args with a table call
        /// fun(table, args[0], args[1]).
        /// </summary>
        public void CallLuaFun(LuaFunction fun, LuaTable table = null, params object[] args)
        {
            switch (args.Length)
            {
                case 0:
                    if (table != null)
                    {
                        fun.Call(table);
                    }
                    else
                    {
                        fun.Call();
                    }
                    break;
                case 1:
                    if (table != null)
                    {
                        fun.Call(table, args[0]);
                    }
                    else
                    {
                        fun.Call(args[0]);
                    }
                    break;
                case 2:
                    if (table != null)
                    {
                        fun.Call(table, args[0], args[1]);
                    }
                    else
                    {
                        fun.Call(args[0], args[1]);
                    }
                    break;
                case 3:
                    if (table != null)
                    {
                        fun.Call(table, args[0], args[1], args[2]);
                    }
                    else
                    {
                        fun.Call(args[0], args[1], args[2]);
                    }
                    break;
                case 4:
                    if (table != null)
                    {
                        fun.Call(table, args[0], args[1], args[2], args[3]);
                    }
                    else
                    {
                        fun.Call(args[0], args[1], args[2], args[3]);
                    }
                    break;
                case 5:
                    if (table != null)
                    {
                        fun.Call(table, args[0], args[1], args[2], args[3], args[4]);
                    }
                    else
                    {
                        fun.Call(args[0], args[1], args[2], args[3], args[4]);
                    }
                    break;
                default:
                    if (table != null)
                    {
                        fun.Call(table, args[0], args[1], args[2], args[3], args[4], args[5]);
                    }
                    else
                    {
                        fun.Call(args[0], args[1], args[2], args[3], args[4], args[5]);
                    }
                    break;
            }
        }

        public void Clear()
        {
            // Several keys share one bundle, so the values pass through a HashSet and each bundle
            // is unloaded once; Unload(false) keeps assets already loaded from it.
            foreach (AssetBundle ab in new HashSet<AssetBundle>(luaAb.Values))
            {
                ab.Unload(false);
            }
            luaAb.Clear();
        }

        public void Test()
        {
            Debug.Log("=======Test======");
        }
    }
}
