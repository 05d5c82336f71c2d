/*
 * Drives the boost offer that a lost match leads to. The lobby is started with a saved failure, so
 * the start button opens the StrongerPanel while the scene is still GameMain. Each test presses
 * one of the panel's two buttons and follows the match that results.
 */
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class AdTests
{
    const string Panel = "UIRoot/DialogRoot/NormalUI/StrongerPanel";

    /// <summary>A lost match is saved, so the start button offers the boost first.</summary>
    static void OpenBoost()
    {
        GameRun.Lobby(() => PlayerPrefs.SetInt("FailCount", 1));
        // Starting the lobby has already asked for the phone-state permission.
        Assert.Contains("android.permission.READ_PHONE_STATE", AndroidPermissionMgr.asked);
        Engine.Click(Engine.FindPath("Canvas/MainPanel/startBtn"));
        Engine.RunFrames(2);
        Assert.True(Engine.FindPath(Panel).activeSelf);
        Assert.Equal("GameMain", Engine.ActiveScene);
    }

    [Fact]
    public void WatchingTheAdGrantsTheBoostAndStartsTheMatch()
    {
        OpenBoost();
        Engine.Click(Engine.FindPath(Panel + "/receiveBtn/Button"));
        // The boost is not granted on the click itself. Only after 1.2 seconds of frames are the
        // flag, task 4 and achievement 4 set and the panel closed.
        Assert.False(Singleton<GameData>.Instance.Stronger);

        Engine.RunSeconds(1.2f);
        Assert.True(Singleton<GameData>.Instance.Stronger);
        Assert.Equal(1, AccountData.GetTask(4));
        Assert.Equal(1, AccountData.GetAchieve(4));
        Assert.False(Engine.FindPath(Panel).activeSelf);

        Engine.RunSeconds(10);
        Assert.Equal("MyMap_0", Engine.ActiveScene);
        CarData car = GameObject.Find("GameCar_0").GetComponent<Player>().data;
        // With the boost, both the car's initial speed and its impact are multiplied by 1.5,
        // compared to three decimal places.
        Assert.Equal(GameConst.car_initial_speed * 1.5f, car.Speed, 3);
        Assert.Equal(GameConst.car_initial_impact * 1.5f, car.Impact, 3);
        Assert.Contains("event_5", Tracking.Instance.events);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheStartLabelStartsWithoutTheBoost()
    {
        OpenBoost();
        Engine.Click(Engine.FindPath(Panel + "/startBtn"));
        Transform bg = Engine.FindPath(Panel).GetComponent<StrongerPanel>().bg.transform;
        // The background's rotation is taken right after the click and must still be the same ten
        // seconds later, so nothing turns it on this path.
        Quaternion closed = bg.localRotation;
        Engine.RunSeconds(10);
        Assert.Equal(closed, bg.localRotation);

        Assert.False(Singleton<GameData>.Instance.Stronger);
        Assert.Equal(0, AccountData.GetTask(4));
        Assert.Equal("MyMap_0", Engine.ActiveScene);
        Assert.Equal(GameConst.car_initial_speed, GameObject.Find("GameCar_0").GetComponent<Player>().data.Speed, 3);
    }
}
