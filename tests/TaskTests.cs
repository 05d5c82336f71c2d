/*
 * Checks daily tasks, achievements and the task chest. OpenTasks seeds prefs through
 * GameRun.Lobby, opens the task panel and waits two frames. SavedToday writes today's date as
 * LoginTime so that the seeded daily counts survive the login check. Row finds a row by reading a
 * public field named index through reflection, so it works for any row component type that has
 * that field.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class TaskTests
{
    const string Panel = "UIRoot/DialogRoot/NormalUI/TaskPanel/";

    static void OpenTasks(Action seed = null)
    {
        GameRun.Lobby(seed);
        Engine.Click(Engine.FindPath("Canvas/MainPanel/taskBtn"));
        Engine.RunFrames(2);
    }

    /// <summary>Today's login is saved, so the saved daily counts hold.</summary>
    static void SavedToday()
    {
        DateTime now = DateTime.Now;
        // The date is saved as year/month/day with no padding; a different date resets the daily
        // values, as the last test shows.
        PlayerPrefs.SetString("LoginTime", now.Year + "/" + now.Month + "/" + now.Day);
    }

    /// <summary>
    /// Searches inactive children too, and throws if no row has that index.
    /// </summary>
    static T Row<T>(int index) where T : MonoBehaviour =>
        Engine.FindPath(Panel.TrimEnd('/')).GetComponentsInChildren<T>(true)
            .First(r => (int)r.GetType().GetField("index").GetValue(r) == index);

    [Fact]
    public void AFinishedTaskPaysItsRewardOnce()
    {
        OpenTasks(() =>
        {
            SavedToday();
            // One game played fills task 0, shown as 1/1.
            PlayerPrefs.SetInt("DailyGameCount", 1);
        });
        TaskPrefab row = Row<TaskPrefab>(0);
        Assert.Equal("1/1", row.progressTxt.text);

        Engine.Click(row.receiveBtn.gameObject);
        Engine.RunFrames(1);
        // The second click must not pay again.
        Engine.Click(row.receiveBtn.gameObject);

        int reward = Table_task.data[0].task_money_number;
        Assert.Equal(reward, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("task_0"));
        Assert.Equal(reward.ToString(), GameRun.Text(Panel + "GoldBar/goldTxt"));
        Assert.Equal(reward.ToString(), GameRun.Text("Canvas/MainPanel/goldTxt"));
        // Each claimed task adds one to taskOverNumber.
        Assert.Equal(1, PlayerPrefs.GetInt("taskOverNumber"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnUnfinishedTaskOnlyShowsTheTip()
    {
        OpenTasks();
        Engine.Click(Row<TaskPrefab>(2).receiveBtn.gameObject);

        // Task 2 is unfinished, so no diamonds are paid and task_2 stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal(0, PlayerPrefs.GetInt("task_2"));
        Assert.Equal("完成任务即可获得奖励", GameRun.Text("UIRoot/DialogRoot/NormalUI/Tips(Clone)/text"));
    }

    /// <summary>Opens the achievement panel by name, as the start's open command does, and claims row 0.</summary>
    static AchievePrefab ClaimGamesAchievement(Action seed)
    {
        GameRun.Lobby(seed);
        // OpenUI opens the panel by name and returns its object.
        GameObject panel = FrameWork.Singleton<FrameWork.UIMgr>.Instance.OpenUI("AchievementPanel");
        Engine.RunFrames(1);
        AchievePrefab row = panel.GetComponentsInChildren<AchievePrefab>().First(r => r.index == 0);
        Engine.Click(row.receiveBtn.gameObject);
        return row;
    }

    [Fact]
    public void AnAchievementClaimPaysTheStageShownAndTheLastStageIsTaken()
    {
        ClaimGamesAchievement(() => PlayerPrefs.SetInt("DailyGameCount_achieve", 30));
        // With 30 games, the claim pays 20 diamonds for the current stage without marking the
        // achievement done.
        Assert.Equal(20, AccountData.diamondNum);
        Assert.Equal("20", GameRun.Text("UIRoot/DialogRoot/NormalUI/AchievementPanel/diamondTxt"));
        Assert.Equal(0, PlayerPrefs.GetInt("achieve_0"));

        AchievePrefab row = ClaimGamesAchievement(() =>
        {
            // Starting at stage 2 with 100 games, the claim ends with 100 diamonds and marks the
            // achievement finished.
            PlayerPrefs.SetInt("achieveIndex_0", 2);
            PlayerPrefs.SetInt("DailyGameCount_achieve", 100);
        });
        Assert.Equal(100, AccountData.diamondNum);
        Assert.Equal(1, PlayerPrefs.GetInt("achieve_0"));
        Assert.False(row.receiveBtn.enabled);
        // Turning the row off and on must keep the button disabled.
        row.gameObject.SetActive(false);
        row.gameObject.SetActive(true);
        Assert.False(row.receiveBtn.enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFullTaskBarOpensTheChestOnceADay()
    {
        OpenTasks(() =>
        {
            SavedToday();
            // A taskOverNumber equal to the table's size fills the bar and enables the chest.
            PlayerPrefs.SetInt("taskOverNumber", Table_task.data.Count);
        });
        Button chest = GameRun.Find<Button>(Panel + "boxIconBtn");
        Assert.True(chest.enabled);

        Engine.Click(chest.gameObject);

        Assert.Equal(1, PlayerPrefs.GetInt("taskBoxIsGet"));
        Assert.True(Engine.FindPath("UIRoot/DialogRoot/NormalUI/BoxChouJiang").activeSelf);
        Assert.False(chest.enabled);

        // The next day the chest is not taken yet.
        GameRun.Lobby(() =>
        {
            // An old LoginTime makes the saved taskBoxIsGet reset to 0.
            PlayerPrefs.SetString("LoginTime", "2000/1/1");
            PlayerPrefs.SetInt("taskBoxIsGet", 1);
        });
        Assert.Equal(0, AccountData.taskBoxIsGet);
    }
}
