using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class AccountTests
{
    public AccountTests()
    {
        GameRun.Fresh();
        AccountData.GetAccountData();
    }

    [Fact]
    public void ChangeTaskStopsAtTheTargetAndGetFillsIt()
    {
        for (int i = 0; i < 12; i++) AccountData.ChangeTask(2);
        Assert.Equal(Table_task.data[2].task_number, AccountData.GetTask(2));

        AccountData.ChangeTask(3, true);
        Assert.Equal(Table_task.data[3].task_number, AccountData.GetTask(3));
        Assert.Equal(50, PlayerPrefs.GetInt("DailyObstacleCount"));
    }

    [Fact]
    public void AchievementClaimPastTheTargetMovesToTheNextStage()
    {
        List<int> stages = Table_achievement.data[5].ach_number;
        for (int i = 0; i <= stages[0]; i++) AccountData.ChangeAchieve(5);
        Assert.Equal(stages[0], AccountData.GetAchieve(5));

        AccountData.ChangeAchieve(5, true);
        Assert.Equal(1, AccountData.allAchieveCurIndex[5]);
        Assert.Equal(stages[0], AccountData.GetAchieve(5));

        AccountData.ChangeAchieve(5);
        Assert.Equal(stages[0] + 1, AccountData.GetAchieve(5));
    }

    [Fact]
    public void UnlockedMapsRoundTripOneAndSeveral()
    {
        Assert.Equal(new List<int> { 0 }, AccountData.GetUnlockMapIndex());
        AccountData.SaveUnlockMapIndex(0);
        Assert.Equal("0", PlayerPrefs.GetString("UnlockMapIndex"));

        AccountData.SaveUnlockMapIndex(2);
        AccountData.SaveUnlockMapIndex(3);
        AccountData.SaveUnlockMapIndex(2);
        Assert.Equal(new List<int> { 0, 2, 3 }, AccountData.GetUnlockMapIndex());
    }

    [Fact]
    public void UIMgrOpensAPanelOnceAndReopensTheSameObject()
    {
        Engine.Build("UIRoot/UICamera");
        GameObject normalUI = Engine.Build("UIRoot/DialogRoot/NormalUI");

        GameObject map = Singleton<UIMgr>.Instance.OpenUI("MapPanel");
        Assert.Same(normalUI.transform, map.transform.parent);
        Assert.Equal("MapPanel", map.name);

        Singleton<UIMgr>.Instance.CloseUI(map);
        Assert.False(map.activeSelf);
        Assert.Same(map, Singleton<UIMgr>.Instance.OpenUI("MapPanel", false));
        Assert.True(map.activeSelf);
        Assert.Single(normalUI.GetComponentsInChildren<Transform>(true), t => t.name == "MapPanel");
    }
}
