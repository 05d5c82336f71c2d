/*
 * Checks the start-up scene, SceneMgr.ChangeScene and PoolMgr. The first scene loads the lobby and
 * keeps the start-up music object. ChangeScene refuses the scene already active and otherwise
 * calls back with the loaded name. The pool hands out reused objects by prefab name and drops them
 * when the scene changes or ClearPool runs.
 */
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneLoadsTheLobbyAndKeepsTheStarter()
    {
        GameRun.Start();
        // Three frames let the first scene hand over to GameMain.
        Engine.RunFrames(3);

        Assert.Equal("GameMain", Engine.ActiveScene);
        GameObject music = Engine.FindPath("StartUp/musicController");
        Assert.True(music.activeInHierarchy);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChangeSceneRunsTheCallbackWithTheNameAndRefusesTheCurrentScene()
    {
        GameRun.Start();
        Engine.RunFrames(3);
        string loaded = null;

        // Asking for the active scene returns false and does not run the callback.
        Assert.False(SceneMgr.Instance.ChangeScene("GameMain", name => loaded = name));
        Engine.RunFrames(3);
        Assert.Null(loaded);
        Assert.Equal("GameMain", Engine.ActiveScene);

        Assert.True(SceneMgr.Instance.ChangeScene(Registry.FirstScene, name => loaded = name));
        Engine.RunFrames(3);
        Assert.Equal(Registry.FirstScene, loaded);
        Assert.Equal(Registry.FirstScene, Engine.ActiveScene);
    }

    [Fact]
    public void ChangeSceneClearsThePool()
    {
        GameRun.Start();
        Engine.RunFrames(3);
        var prefab = new GameObject("Coin");
        // The coin is handed back to the pool before the scene change.
        GameObject coin = PoolMgr.Instance.GetGameObject(prefab);
        PoolMgr.Instance.ReuseGameObject(coin);

        SceneMgr.Instance.ChangeScene(Registry.FirstScene);
        Engine.RunFrames(3);

        // Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.True(coin == null);
        Assert.NotSame(coin, PoolMgr.Instance.GetGameObject(prefab));
    }

    [Fact]
    public void PoolReusesByPrefabNameAndClearPoolKeepsTheEntry()
    {
        GameRun.Start();
        var prefab = new GameObject("Bullet");
        GameObject first = PoolMgr.Instance.GetGameObject(prefab, Vector3.one);
        // The copy takes the prefab's name and is a separate object from the prefab.
        Assert.Equal("Bullet", first.name);
        Assert.NotSame(prefab, first);

        PoolMgr.Instance.ReuseGameObject(first);
        Assert.False(first.activeSelf);
        GameObject again = PoolMgr.Instance.GetGameObject(prefab);
        // After reuse, the same object comes back and is active again.
        Assert.Same(first, again);
        Assert.True(again.activeSelf);

        PoolMgr.Instance.ReuseGameObject(again);
        PoolMgr.Instance.ClearPool("Bullet");
        Engine.RunFrames(1);
        // ClearPool has destroyed the pooled copy one frame later.
        Assert.True(again == null);
        GameObject fresh = PoolMgr.Instance.GetGameObject(prefab);
        PoolMgr.Instance.ReuseGameObject(fresh);
        // The entry is still usable: a fresh copy returns to it and is handed out again.
        Assert.Same(fresh, PoolMgr.Instance.GetGameObject(prefab));
    }
}
