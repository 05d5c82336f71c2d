/*
 * Loads prefabs and scenes from AssetBundles in the persistent data folder. Initialize must run
 * before any load: it reads the manifest used to resolve dependencies and creates the bundle
 * cache. If an AndroidRes manifest bundle exists, Initialize also loads it and records the file
 * names listed in files.txt. LoadPrefab starts a coroutine that maps a path to a bundle name and
 * an asset name, loads the bundle and its dependencies into the cache once, and hands the asset to
 * the callback. A set of in-progress bundles stops concurrent requests from loading the same
 * bundle twice.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using XLua;

namespace FrameWork
{
    [LuaCallCSharp]
    public class ResourceMgr : MonoSingleton<ResourceMgr>
    {
        private AssetBundleManifest manifest;
        private AssetBundleManifest internalManifest;
        private AssetBundle assetBundle;
        private Dictionary<string, AssetBundle> bundles;
        /// <summary>
        /// Keyed by the last path segment of each files.txt entry; filled by Initialize.
        /// </summary>
        private Dictionary<string, bool> downFiles;
        private HashSet<string> loading = new HashSet<string>();
        private string resPath;

        //变体
        private string[] mVariants = new string[] { };
        private Dictionary<string, bool> inSideSrc = new Dictionary<string, bool>(100);

        protected override void Awake()
        {
            resPath = Utils.DataPath;
            base.Awake();
        }

        /// <summary>
        /// Resource的初始化
        /// 可以用来做依赖的加载
        /// </summary>
        public void Initialize()
        {
            // Read from resPath, the persistent data folder, not from
            // Application.streamingAssetsPath; LoadDependencies depends on this manifest.
            internalManifest = AssetBundle.LoadFromFile(string.Format("{0}/StreamingAssets", resPath)).LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            bundles = new Dictionary<string, AssetBundle>(100);
            string filePath = string.Format("{0}/{1}/{2}", Utils.DataPath, "AndroidRes", "AndroidRes");

            // Without the AndroidRes bundle, Initialize stops here and leaves manifest and
            // downFiles unset; bundles and internalManifest are already set, so prefab loading
            // still works.
            if (!File.Exists(filePath))
            {
                return;
            }
            byte[] stream = File.ReadAllBytes(filePath);
            assetBundle = AssetBundle.LoadFromMemory(stream);
            manifest = assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            string[] fileLines = File.ReadAllText(string.Format("{0}/{1}", Utils.DataPath, "files.txt")).Split('\n');

            downFiles = new Dictionary<string, bool>(fileLines.Length);
            for (int i = 0; i < fileLines.Length; i++)
            {
                // Lines have the form "path|md5". Only lines with a '|' and a path containing '/'
                // count; e.g. "ui/login.asset|..." adds "login.asset". Add throws if two entries
                // share a file name.
                string[] keyValue = fileLines[i].Split('|');
                if (keyValue.Length > 1)
                {
                    string[] pathParts = keyValue[0].Split('/');
                    if (pathParts.Length > 1)
                    {
                        downFiles.Add(pathParts[pathParts.Length - 1], true);
                    }
                }
            }
        }

        /// <summary>
        /// 加载预制体
        /// </summary>
        /// <typeparam name="T">资源类型</typeparam>
        /// <param name="path">路径</param>
        /// <param name="func">回调</param>
        public void LoadPrefab<T>(string path, System.Action<T> func = null) where T : Object
        {
            StartCoroutine(LoadPrefabAsync<T>(path, func));
        }
        //------------------------------------------------------
        public void LoadPrefab(string path, System.Action<GameObject> func)
        {
            StartCoroutine(LoadPrefabAsync<GameObject>(path, func));
        }
        //------------------------------------------------------
        private IEnumerator LoadPrefabAsync<T>(string path, System.Action<T> func = null) where T : Object
        {
            // "UI/Login/LoginPanel" becomes "ui_login_loginpanel". The text after the last '_'
            // ("loginpanel") is the asset name, and the rest ("ui_login") is the bundle key,
            // loaded from "ui_login.asset". A path without '/' gives index -1, and Substring(0,
            // -1) then throws.
            path = path.Replace("/", "_").ToLower();
            int index = path.LastIndexOf('_');
            string abName = path.Substring(index + 1);
            path = path.Substring(0, index);

            // A bundle already being loaded for another request is waited for, not loaded twice.
            while (loading.Contains(path))
            {
                yield return null;
            }
            if (!bundles.TryGetValue(path, out AssetBundle bundle))
            {
                // Marked before the first yield, so a second request for the same bundle waits in
                // the loop above instead of starting its own load.
                loading.Add(path);
                string fileName = string.Format("{0}/{1}.asset", resPath, path);
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(fileName);
                yield return request;
                bundle = request.assetBundle;
                // Cached before its dependencies load. If the file failed to load, null is cached,
                // and the callback below receives null.
                bundles.Add(path, bundle);
                // Dependency names from the manifest include the ".asset" extension and are cached
                // under that full name, unlike this bundle's key.
                yield return StartCoroutine(LoadDependencies(string.Format("{0}.asset", path)));
                loading.Remove(path);
            }
            if (func != null)
            {
                if (bundle != null)
                {
                    func(bundle.LoadAsset<T>(abName));
                }
                else
                {
                    func(null);
                }
            }
        }

        /// <summary>
        /// 加载依赖
        /// </summary>
        /// <param name="abName"></param>
        /// <returns></returns>
        IEnumerator LoadDependencies(string abName)
        {
            // GetAllDependencies returns direct and indirect dependencies; those already cached
            // are skipped.
            string[] dependAbs = internalManifest.GetAllDependencies(abName);
            for (int i = 0; i < dependAbs.Length; i++)
            {
                if (bundles.ContainsKey(dependAbs[i]))
                {
                    continue;
                }
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(string.Format("{0}/{1}", resPath, dependAbs[i]));
                yield return request;
                AssetBundle bundle = request.assetBundle;
                bundles.Add(dependAbs[i], bundle);
            }
        }

        /// <summary>
        /// 场景是否更新
        /// </summary>
        /// <param name="name">场景名称</param>
        /// <returns></returns>
        public bool HasUpdateScene(string name)
        {
            // Returns true only on the first call for a scene whose "name.unity" bundle exists
            // under AndroidRes. That bundle is loaded synchronously and cached under the bare
            // scene name, so later calls return false.
            bool isUpdate = false;
            string path = string.Format("{0}/{1}/{2}{3}", Utils.DataPath, "AndroidRes", name, ".unity");

            if (!bundles.ContainsKey(name) && File.Exists(path))
            {
                byte[] stream = File.ReadAllBytes(path);
                var bundle = AssetBundle.LoadFromMemory(stream);
                bundles.Add(name, bundle);
                isUpdate = true;
            }
            return isUpdate;
        }
        /// <summary>
        /// 卸载资源
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            if (manifest != null)
            {
                manifest = null;
            }
            if (assetBundle != null)
            {
                // Unload(true) also destroys objects loaded from the manifest bundle; the cached
                // bundles are not unloaded here.
                assetBundle.Unload(true);
            }

            Debug.Log("~ResourceManager was destroy!");
        }
    }
}
