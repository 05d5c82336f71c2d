/*
 * Loads one scene at a time asynchronously and reports on it through Update. ChangeScene skips a
 * request for the current scene name; otherwise it clears the pool, records the name and starts
 * the load. Update polls the operation, sends progress to sceneLoadingUpdate, and when loading is
 * done unloads unused assets, drops the operation and calls the stored callback with the scene
 * name.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using FrameWork;

public class SceneMgr : Singleton<SceneMgr>
{
    private string curSceneName = "";
    public AsyncOperation asyncOperation;
    private Action<string> mAction;

    public delegate void SceneLoadingUpdate(float percent);
    public SceneLoadingUpdate sceneLoadingUpdate;
   

    public bool ChangeScene(string sceneName, Action<string> action = null)
    {
        bool ret = false;
        // The callback is replaced even when the name matches and no load starts, so the next
        // finished load reports to it.
        mAction = action;
        if (curSceneName.Equals(sceneName) == false)
        {
            ret = true;
            Clear();
            curSceneName = sceneName;
            asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        }
        return ret;
    }

    public void Update()
    {
        if (asyncOperation != null)
        {
            if (asyncOperation.isDone == false)
            {
                if (sceneLoadingUpdate != null)
                {
                    sceneLoadingUpdate(asyncOperation.progress);
                }
            }
            else
            {
                Resources.UnloadUnusedAssets();
                asyncOperation = null;
                if (mAction != null)
                {
                    mAction.Invoke(curSceneName);
                }
            }
        }
    }

    private void Clear()
    {
        asyncOperation = null;
        PoolMgr.Instance.Clear();
    }
}
