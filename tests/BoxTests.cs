/*
 * Exercises the lobby's treasure boxes and its online reward through saved PlayerPrefs.
 * LobbyWithBoxes seeds the queue of boxes and the time the current box began unlocking. The tests
 * then click and run frames, checking the countdown text, the opening and tip panels, and what
 * gets saved.
 */
using System;
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class BoxTests
{
    const string Main = "Canvas/MainPanel/";
    const string Dialogs = "UIRoot/DialogRoot/NormalUI/";

    static void LobbyWithBoxes(string boxes, int secondsAgo)
    {
        DateTime t = DateTime.Now.AddSeconds(-secondsAgo);
        GameRun.Lobby(() =>
        {
            PlayerPrefs.SetString("allBoxIndex", boxes);
            // The start time is written with no zero padding, so a minute of 3 is saved as 3, not
            // 03.
            PlayerPrefs.SetString("unLockBoxTime", t.Year + "-" + t.Month + "-" + t.Day + " " + t.Hour + ":" + t.Minute + ":" + t.Second);
        });
    }

    [Fact]
    public void ABoxWhoseTimeIsUpOpensAndItsPrizeIsSaved()
    {
        // Seeds boxes 1 and 2, the first started unlock_gold_time + 100 seconds ago, so it is
        // already open: the timer shows 00:00 and the count shows 2.
        LobbyWithBoxes("1_2", GameConst.unlock_gold_time + 100);
        Assert.Equal("00:00", GameRun.Text(Main + "boxTimerTxt"));
        Assert.Equal("2", GameRun.Text(Main + "boxIndexTxt"));

        Engine.Click(Engine.FindPath(Main + "boxBtn"));
        // Opening takes the first box off the queue, leaving "2_". The next box's countdown starts
        // at unlock_silver_time, counted in whole minutes.
        Assert.Equal("2_", PlayerPrefs.GetString("allBoxIndex"));
        Assert.Equal("1", GameRun.Text(Main + "boxIndexTxt"));
        Assert.Equal(GameConst.unlock_silver_time / 60, GameData.boxTimeM);
        GameObject panel = Engine.FindPath(Dialogs + "BoxChouJiang");
        Assert.True(panel.activeSelf);
        Assert.False(Engine.FindPath("ModelGroup/HallCar_0").activeSelf);

        Engine.RunSeconds(2.1f);
        // The prize is random, so any one of three saved results passes: gold above zero, any of
        // cars 1 to 9 unlocked, or car 0's skin flags changed from "10000".
        bool gold = PlayerPrefs.GetInt("Gold") > 0;
        bool car = Enumerable.Range(1, 9).Any(i => PlayerPrefs.GetInt("Car_" + i) == 1);
        bool skin = PlayerPrefs.GetString("Car_0_Skin", "10000") != "10000";
        Assert.True(gold || car || skin);
        Assert.True(Engine.FindPath(Dialogs + "BoxChouJiang/closeBtn").activeSelf);

        Engine.Click(Engine.FindPath(Dialogs + "BoxChouJiang/closeBtn"));
        Assert.False(panel.activeSelf);
        Assert.True(Engine.FindPath("ModelGroup/HallCar_0").activeSelf);
        // One frame after the panel closes, no box animation clone may remain under ModelGroup.
        Engine.RunFrames(1);
        Transform models = GameObject.Find("ModelGroup").transform;
        Assert.DoesNotContain("boxAnimNew(Clone)", Enumerable.Range(0, models.childCount).Select(i => models.GetChild(i).name));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BeforeItsTimeTheBoxOnlyOpensTheTipPanel()
    {
        // Only 100 seconds have passed, so the box is still locked. The click sets NotCanGetBox
        // and opens the tip panel, and the queue is left as it was.
        LobbyWithBoxes("1_", 100);
        Engine.Click(Engine.FindPath(Main + "boxBtn"));

        Assert.Equal(BoxCurrentState.NotCanGetBox, AccountData.boxCurrentState);
        Assert.True(Engine.FindPath(Dialogs + "BoxTipPanel").activeSelf);
        Assert.Null(Engine.FindPath(Dialogs + "BoxChouJiang"));
        Assert.Equal("1_", PlayerPrefs.GetString("allBoxIndex"));
    }

    [Fact]
    public void WithNoBoxTheTipSaysSo()
    {
        GameRun.Lobby();
        Engine.Click(Engine.FindPath(Main + "boxBtn"));
        // With no box saved, the click shows a Tips clone with the no-box message rather than any
        // box panel.
        Assert.Equal("当前没有宝箱", GameRun.Text(Dialogs + "Tips(Clone)/text"));
    }

    [Fact]
    public void TheCountdownStartsFromTheSavedTimeAndStopsAtZero()
    {
        // Starting four seconds before unlock_gold_time runs out, the timer reads 00:0x. Eight
        // seconds of frames carry it past zero, and both the text and boxTimeM + boxTimeS hold at
        // zero instead of going negative.
        LobbyWithBoxes("1_", GameConst.unlock_gold_time - 4);
        Assert.Equal("00:0", GameRun.Text(Main + "boxTimerTxt").Substring(0, 4));
        Engine.RunSeconds(8);
        Assert.Equal("00:00", GameRun.Text(Main + "boxTimerTxt"));
        Assert.Equal(0, GameData.boxTimeM + GameData.boxTimeS);
    }

    [Fact]
    public void TheOnlineRewardWaitsItsTimeThenGrowsAndPaysAsTheCoinsLand()
    {
        // Saving currentTime one second short of unlock_time leaves the reward one second from
        // ready. The tip says its time has not come, and the button opens no panel.
        GameRun.Lobby(() => PlayerPrefs.SetFloat("currentTime", GameConst.unlock_time - 1));
        Engine.Click(Engine.FindPath(Main + "OnlineReward/clickTip"));
        Assert.Equal("领取时间未到", GameRun.Text(Dialogs + "Tips(Clone)/text"));
        Engine.Click(Engine.FindPath(Main + "OnlineReward/onlineRewardBtn"));
        Assert.Null(Engine.FindPath(Dialogs + "RewardPanelNew"));

        Engine.RunSeconds(1.1f);
        Assert.False(Engine.FindPath(Main + "OnlineReward/clickTip").activeSelf);
        Engine.Click(Engine.FindPath(Main + "OnlineReward/onlineRewardBtn"));
        GameObject panel = Engine.FindPath(Dialogs + "RewardPanelNew");
        Assert.Equal(1, PlayerPrefs.GetInt("GetFreeAwardNum"));
        int first = int.Parse(GameRun.Text(Dialogs + "RewardPanelNew/getGoldNumText").TrimStart('+'));
        // The first claim pays 430 to 570. The second claim's range, 610 to 790, adds the 180 to
        // 220 step once more, so the payout grows with GetFreeAwardNum.
        Assert.InRange(first, 250 + 180, 350 + 220);
        Assert.False(Engine.FindPath(Dialogs + "RewardPanelNew/closeBtn").activeSelf);

        // Gold is credited as the coins land: still 0 half a second after the claim, the full
        // amount a second later, when the close button also appears.
        Engine.RunSeconds(0.5f);
        Assert.Equal(0, AccountData.gold);
        Engine.RunSeconds(1f);
        Assert.Equal(first, AccountData.gold);
        Assert.True(Engine.FindPath(Dialogs + "RewardPanelNew/closeBtn").activeSelf);

        Engine.Click(Engine.FindPath(Dialogs + "RewardPanelNew/closeBtn"));
        Assert.False(panel.activeSelf);
        // Pressing G claims again without the button, raising GetFreeAwardNum to 2 after one
        // frame.
        Engine.PressKey(KeyCode.G);
        Engine.RunFrames(1);
        Assert.Equal(2, PlayerPrefs.GetInt("GetFreeAwardNum"));
        Assert.InRange(int.Parse(GameRun.Text(Dialogs + "RewardPanelNew/getGoldNumText").TrimStart('+')), 250 + 360, 350 + 440);
    }
}
