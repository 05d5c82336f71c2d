/*
 * Checks the car upgrade panel opened from the lobby's remodel button. Open seeds gold and the
 * speed level in prefs before the lobby loads. The tests then check the speed upgrade against
 * Table_refit_upgrade, the gold tip, the max-level lock, the B and P keys, and the tutorial guide
 * at step five.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class RemodelTests
{
    const string Panel = "UIRoot/DialogRoot/NormalUI/RemodelPanel/";

    static void Open(int gold, int speedLevel = 0)
    {
        GameRun.Lobby(() =>
        {
            PlayerPrefs.SetInt("Gold", gold);
            PlayerPrefs.SetInt("Speed", speedLevel);
        });
        Engine.Click(Engine.FindPath("Canvas/MainPanel/remodelBtn"));
        Engine.RunFrames(2);
    }

    [Fact]
    public void BuyingSpeedSpendsTheTablesCostAndRaisesTheLevel()
    {
        Open(1000);
        // The cost of the next upgrade is read from the row for the current level, which is row 0
        // at level 0.
        int cost = Table_refit_upgrade.data[0].speed_cost;
        Assert.Equal(cost.ToString(), GameRun.Text(Panel + "speedCost"));

        Engine.Click(Engine.FindPath(Panel + "upSpeedBtn"));

        Assert.Equal(1, PlayerPrefs.GetInt("Speed"));
        Assert.Equal(1000 - cost, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("1", GameRun.Text(Panel + "speedLevel"));
        // After the upgrade, the cost label moves to the row for level 1.
        Assert.Equal(Table_refit_upgrade.data[1].speed_cost.ToString(), GameRun.Text(Panel + "speedCost"));
        Engine.Click(Engine.FindPath(Panel + "backBtn"));
        Engine.RunFrames(1);
        // Once the panel closes, the lobby's gold label shows the reduced amount.
        Assert.Equal((1000 - cost).ToString(), GameRun.Text("Canvas/MainPanel/goldTxt"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TooLittleGoldShowsTheTipAndChangesNothing()
    {
        Open(100);
        Engine.Click(Engine.FindPath(Panel + "upSpeedBtn"));

        // With 100 gold the upgrade is refused: level and gold stay the same and the tip text
        // appears.
        Assert.Equal(0, PlayerPrefs.GetInt("Speed"));
        Assert.Equal(100, AccountData.gold);
        Assert.Equal("金币不足", GameRun.Text("UIRoot/DialogRoot/NormalUI/Tips(Clone)/text"));
    }

    [Fact]
    public void TheMaxLevelStopsTheButton()
    {
        // Starting at car_up_max_times disables the button and swaps its sprite to maxLevel.
        Open(100000, GameConst.car_up_max_times);
        Button up = GameRun.Find<Button>(Panel + "upSpeedBtn");
        Assert.False(up.enabled);
        Assert.Equal("maxLevel", up.GetComponent<Image>().sprite.name);

        // A click on the disabled button must change neither level nor gold.
        Engine.Click(up.gameObject);
        Assert.Equal(GameConst.car_up_max_times, PlayerPrefs.GetInt("Speed"));
        Assert.Equal(100000, AccountData.gold);
    }

    [Fact]
    public void KeyBAddsGoldAndKeyPClearsIt()
    {
        Open(0);
        Engine.PressKey(KeyCode.B);
        Engine.RunFrames(1);
        // B raises gold from 0 to 1000, and the panel label follows.
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("1000", GameRun.Text(Panel + "curGoldNum"));

        Engine.PressKey(KeyCode.P);
        Engine.RunFrames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void TutorialStepFiveOpensThePanelAndItsGuideUpgradesSpeed()
    {
        GameRun.Lobby(() =>
        {
            PlayerPrefs.SetInt("Gold", 1000);
            // At tutorial step 5 the lobby opens the remodel panel with its guide already showing.
            PlayerPrefs.SetInt("curYinDaoIndex", 5);
        });
        Assert.True(Engine.FindPath(Panel + "YinDaoUpLevel").activeInHierarchy);

        Engine.Click(Engine.FindPath(Panel + "YinDaoUpLevel/yinDao_upLevelBtn"));

        Assert.Equal(1, PlayerPrefs.GetInt("Speed"));
        // The guide's button upgrades speed and moves the tutorial to step 6.
        Assert.Equal(6, PlayerPrefs.GetInt("curYinDaoIndex"));
        Assert.False(Engine.FindPath(Panel + "YinDaoUpLevel").activeSelf);
    }
}
