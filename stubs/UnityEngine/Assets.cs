// Stand-in for Unity's asset types: TextAsset, AssetBundle (here a plain zip archive whose entries are the
// assets; the entry "AssetBundleManifest" lists "bundle: dependency dependency" a line) and WWW, which
// does a real HTTP GET, or a file read for file:// and plain paths, on a worker thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

        public string[] GetAllDependencies(string assetBundleName) =>
            dependencies.TryGetValue(assetBundleName, out string[] d) ? d : new string[0];
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;

        /// <summary>
        /// Completes at once: the request comes back done, with progress 1, whereas Unity's
        /// LoadFromFileAsync loads in the background over later frames.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) =>
            new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true, progress = 1f };

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle();
            using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    using (var s = e.Open())
                    using (var m = new MemoryStream())
                    {
                        s.CopyTo(m);
                        bundle.entries[e.FullName] = m.ToArray();
                    }
                }
            }
            return bundle;
        }

        public string[] GetAllAssetNames() => entries.Keys.Select(k => k.ToLowerInvariant()).ToArray();

        /// <summary>Finds the asset by its path, or by its file name with or without the extension, ignoring case.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            string key = entries.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase))
                ?? entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase))
                ?? entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase));
            if (key == null) return null;
            if (loaded.TryGetValue(key, out Object found)) return found as T;
            Object asset;
            if (typeof(T) == typeof(TextAsset))
            {
                asset = new TextAsset { bytes = entries[key] };
            }
            else if (typeof(T) == typeof(AssetBundleManifest))
            {
                var manifest = new AssetBundleManifest();
                foreach (string line in Encoding.UTF8.GetString(entries[key]).Split('\n'))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                        manifest.dependencies[line.Substring(0, colon).Trim()] =
                            line.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                }
                asset = manifest;
            }
            else
            {
                asset = UnityStandIn.Engine.LoadAsset("bundle/" + key, typeof(T));
            }
            asset.name = Path.GetFileNameWithoutExtension(key);
            loaded[key] = asset;
            return (T)asset;
        }

        /// <summary>
        /// The argument is ignored and no loaded asset is destroyed, whereas Unity's Unload(true)
        /// destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            entries.Clear();
            loaded.Clear();
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> task;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        if (!response.IsSuccessStatusCode) throw new IOException((int)response.StatusCode + " " + response.ReasonPhrase);
                        return await response.Content.ReadAsByteArrayAsync();
                    }
                }
                return File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            });
        }

        public string url { get; }
        public override bool keepWaiting => !isDone;
        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Progress is only 0 or 1 in this stub, while Unity's WWW reports the fraction downloaded
        /// so far.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => task.IsFaulted ? task.Exception.GetBaseException().Message : null;
        public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public int bytesDownloaded => bytes.Length;

        public void Dispose() { }
    }
}
