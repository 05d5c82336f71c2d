/*
 * Prepares the local data folder and keeps it in step with a remote file list. On first run,
 * CheckExtractResource copies files.txt and every file it lists from the packaged StreamingAssets
 * into the data path. CheckUpdate then downloads the remote files.txt and compares each listed
 * file's MD5 with the local copy, reporting through canUpdateNotify whether an update is needed.
 * If nothing differs, resources are marked initialized. Otherwise a caller runs StartLoadResource,
 * which saves the new list and downloads each missing or changed file, reporting progress each
 * frame through updateFileNotify and errors through updateFailNotify. Start also marks resources
 * initialized at once, apart from these coroutines.
 */
using System.Collections;
using System.IO;
using UnityEngine;
namespace FrameWork
{
    /// <summary>
    /// 加载框架逻辑
    /// </summary>
    public class UpdateMgr : MonoSingleton<UpdateMgr>
    {
        public delegate void CanUpdateNotify(bool canUpdate);
        public delegate void UpdateFailNotify(string reason);
        public delegate void UpdateFileNotify(float progress, string fileName);
        //委托事件
        public CanUpdateNotify canUpdateNotify;
        public UpdateFileNotify updateFileNotify;
        public UpdateFailNotify updateFailNotify;

        /// <summary>
        /// Set true by OnInitialize; nothing here sets it back to false.
        /// </summary>
        protected static bool initialize = false;                       //初始化完成
        /// <summary>
        /// The current download request; Update reads its progress while inUpdate is true.
        /// </summary>
        private WWW downloadWWW;                                        //下载
        private string dataPath;//数据目录
        private string url;//资源URL路径
        private string listUrl;//更新列表Url
        /// <summary>
        /// Set true by CheckUpdate at the first stale file; CheckUpdate reads it to notify
        /// listeners and to decide whether to finish initialization.
        /// </summary>
        public bool CanUpdate;
        /// <summary>
        /// 本地文件总大小(字节)
        /// </summary>
        public long FileSize;
        /// <summary>
        /// 本次下载的文件大小
        /// </summary>
        public long UpdateFileSize;
        /// <summary>
        /// 是否正在下载
        /// </summary>
        private bool inUpdate;
        /// <summary>
        /// 当前下载的文件名
        /// </summary>
        private string curDownFile;

        protected override void Awake()
        {
            base.Awake();
            InitData();
        }
        /// <summary>
        /// 数据初始化
        /// </summary>
        void Start()
        {
            // Runs before any extraction or update check has taken place.
            OnResourceInited();
        }
        /// <summary>
        /// 数据资源初始化
        /// 设置默认值
        /// </summary>
        private void InitData()
        {
            CanUpdate = false;
            FileSize = 0;
            UpdateFileSize = 0;
            inUpdate = false;
            dataPath = Utils.DataPath;
            // Ends with '/' so that relative file paths from files.txt can be appended directly.
            url = AppConst.WebUrl + "/";
            listUrl = AppConst.WebUrl + "/files.txt";
        }

        /// <summary>
        /// 初始化资源
        /// </summary>
        public void CheckExtractResource()
        {
            // The data path counts as already extracted when its lua folder and files.txt both
            // exist; in that case only the update check runs. DataPath ends with '/', so these
            // concatenations form valid paths.
            if (Directory.Exists(Utils.DataPath) && Directory.Exists(Utils.DataPath + "lua/") &&
                     File.Exists(Utils.DataPath + "files.txt"))
            {
                //检测是否需要更新
                StartCoroutine(CheckUpdate());
                return;
            }
            StartCoroutine(OnExtractResource());
        }
        /// <summary>
        /// 解压资源
        /// </summary>
        /// <returns></returns>
        IEnumerator OnExtractResource()
        {
            string dataPath = Utils.DataPath;  //数据目录
            string resPath = Application.streamingAssetsPath + "/"; //游戏包资源目录

            // Any existing data folder is deleted first, so extraction always starts from an empty
            // folder.
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            Directory.CreateDirectory(dataPath);

            string infile = resPath + "files.txt";
            string outfile = dataPath + "files.txt";
            if (File.Exists(outfile)) File.Delete(outfile);

            Debug.Log(infile);
            Debug.Log(outfile);
            //释放data文件
            if (Application.platform == RuntimePlatform.Android)
            {
                WWW www = new WWW(infile);
                yield return www;
                if (www.isDone) File.WriteAllBytes(outfile, www.bytes);
                yield return 0;
                www.Dispose();
            }
            else File.Copy(infile, outfile, true);
            yield return new WaitForEndOfFrame();

            //释放文件
            string[] files = File.ReadAllLines(outfile);

            // Each line is "relative/path|md5"; only the part before '|' is used here.
            foreach (var file in files)
            {
                string[] fileEntry = file.Split('|');
                infile = resPath + fileEntry[0];
                outfile = dataPath + fileEntry[0];
                // Entries that resolve outside the data folder, e.g. "../x", are skipped rather
                // than aborting extraction.
                if (!IsInsideDataPath(dataPath, outfile)) continue;

                Debug.Log("=====正在解包文件:>====" + fileEntry[0]);
                Debug.Log("正在解包文件:>" + infile);
                string dir = Path.GetDirectoryName(outfile);
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                if (Application.platform == RuntimePlatform.Android)
                {
                    WWW www = new WWW(infile);
                    yield return www;
                    if (www.isDone)
                    {
                        File.WriteAllBytes(outfile, www.bytes);
                    }
                    yield return 0;
                    www.Dispose();
                }
                else
                {
                    if (File.Exists(outfile)) File.Delete(outfile);
                    File.Copy(infile, outfile, true);
                }
                // Yields once per file, so extraction spreads across frames.
                yield return new WaitForEndOfFrame();
            }

            Debug.Log("=====解包完成!!!====");
            yield return new WaitForSeconds(0.1f);

            //释放完成，开始启动更新资源
            StartCoroutine(CheckUpdate());
        }

        /// <summary>
        /// 检测资源更新
        /// </summary>
        /// <returns></returns>
        IEnumerator CheckUpdate()
        {
            WWW www = new WWW(listUrl);
            yield return www;

            // On a failed list download updateFailNotify is not raised; CanUpdate stays false, so
            // the method ends by completing initialization.
            if (www.error != null)
            {
                print("===www.error==="+www.error);
                OnUpdateFailed(string.Empty, www.error, false);
                //通知是否可以更新
                if (canUpdateNotify!=null)
                {
                    canUpdateNotify(CanUpdate);
                }
            }
            else
            {
                string[] filelist = www.text.Split('\n');
                for (int i = 0; i < filelist.Length; i++)
                {
                    // Blank lines, such as the one after a trailing newline, are skipped.
                    if (string.IsNullOrEmpty(filelist[i]))
                        continue;
                    string[] keyValue = filelist[i].Split('|');
                    string filePath = keyValue[0];
                    string localfile = (dataPath + filePath).Trim();
                    // A file is stale if it is missing or if its lowercase hex MD5 from
                    // Utils.md5file differs from the listed one; the scan stops at the first stale
                    // file.
                    bool canUpdate = !File.Exists(localfile);
                    if (!canUpdate)
                    {
                        string remoteMd5 = keyValue[1].Trim();
                        string localMd5 = Utils.md5file(localfile);
                        canUpdate = !remoteMd5.Equals(localMd5);
                    }

                    if (canUpdate)
                    {
                        //已经找到需要更新的文件了，现在跳出循坏
                        CanUpdate = true;
                        break;
                    }
                }
            }

            //通知是否可以更新
            if (canUpdateNotify!=null)
            {
                canUpdateNotify(CanUpdate);
            }
            yield return null;

            // When an update is needed, initialization waits until OnUpdateResource completes.
            if (!CanUpdate)
            {
                OnResourceInited();
            }
        }
        /// <summary>
        /// 开始下载文件
        /// </summary>
        public void StartLoadResource()
        {
            StartCoroutine(OnUpdateResource());
        }
        /// <summary>
        /// 下载资源
        /// </summary>
        /// <returns></returns>
        IEnumerator OnUpdateResource()
        {
            // While inUpdate is true, Update reports downloadWWW's progress each frame;
            // OnUpdateFailed or OnResourceInited clear it.
            inUpdate = true;
            downloadWWW = new WWW(listUrl);
            yield return downloadWWW;
            if (downloadWWW.error != null)
            {
                print("===www.error==="+ downloadWWW.error);
                OnUpdateFailed(string.Empty, downloadWWW.error);
                yield break;
            }

            //更新文件保存至本地文件
            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }
            // CheckExtractResource takes this files.txt as a sign that data is already extracted.
            File.WriteAllBytes(dataPath + "files.txt", downloadWWW.bytes);

            string fileCatalog = downloadWWW.text;
            string[] files = fileCatalog.Split('\n');
            for (int i = 0; i < files.Length; i++)
            {
                if (string.IsNullOrEmpty(files[i])) continue;
                string[] keyValue = files[i].Split('|');
                string filePath = keyValue[0];
                string localfile = (dataPath + filePath).Trim();
                // Unlike extraction, a path outside the data folder aborts the whole update.
                if (!IsInsideDataPath(dataPath, localfile))
                {
                    OnUpdateFailed(filePath, "invalid file path");
                    yield break;
                }

                string path = Path.GetDirectoryName(localfile);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                string fileUrl = url + filePath;
                bool canUpdate = !File.Exists(localfile);
                if (!canUpdate)
                {
                    string remoteMd5 = keyValue[1].Trim();
                    string localMd5 = Utils.md5file(localfile);
                    canUpdate = !remoteMd5.Equals(localMd5);
                    // A changed file is deleted before its download, so if the download fails the
                    // file is missing and is fetched again on the next run.
                    if (canUpdate) File.Delete(localfile);
                }

                if (canUpdate)
                {
                    Debug.Log(fileUrl);
                    string[] pathParts = filePath.Split('/');
                    // Only the file name is kept for progress reports, e.g. "login.asset" for
                    // "ui/login.asset".
                    curDownFile = pathParts[pathParts.Length-1];
                    downloadWWW = new WWW(fileUrl);
                    yield return downloadWWW;
                    if (downloadWWW.error != null)
                    {
                        OnUpdateFailed(path, downloadWWW.error);
                        yield break;
                    }
                    File.WriteAllBytes(localfile, downloadWWW.bytes);
                    // Adds up the bytes downloaded since Awake; InitData is the only place that
                    // resets it.
                    UpdateFileSize += downloadWWW.bytesDownloaded;
                }
            }
            yield return null;
            Debug.Log("=========更新完成===");
            OnResourceInited();
        }

        private static bool IsInsideDataPath(string baseDir, string file)
        {
            // Both paths are made absolute, which resolves any "..". The root gets a trailing
            // separator, so "/data/1.0x/file" is not taken as inside "/data/1.0". The comparison
            // is ordinal, so a case difference counts as outside.
            string root = Path.GetFullPath(baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(file);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Clears inUpdate, which stops progress reports, and raises updateFailNotify with the
        /// reason unless notify is false; file is only written to the log.
        /// </summary>
        void OnUpdateFailed(string file, string reason,bool notify=true)
        {
            inUpdate = false;
            string message = "更新失败!>" + file;
            Debug.Log("============" + message);
            if (notify&&updateFailNotify!=null)
            {
                updateFailNotify(reason);
            }
        }

        /// <summary>
        /// 资源初始化结束
        /// </summary>
        public void OnResourceInited()
        {
            inUpdate = false;
            OnInitialize();
        }

        void OnInitialize()
        {
            initialize = true;
        }

        void Update()
        {
            // inUpdate is set in the same frame as the first downloadWWW, so a request exists
            // whenever progress is reported.
            if (inUpdate)
            {
                if (updateFileNotify!=null)
                {
                    updateFileNotify(downloadWWW.progress, curDownFile);
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debug.Log("UpdateMgr was destroyed");
        }
    }
}
