/*
 * Checks the map picker and the rank reward list opened from the lobby. OpenMaps seeds the player
 * level, opens the map panel and waits two frames; map 2 stays locked at level 1 and unlocks at
 * level 10. In the rank tests, a row's path index counts back from the end of the level table, so
 * level n sits in row count minus n.
 */
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class RankAndMapTests
{
    const string Maps = "UIRoot/DialogRoot/NormalUI/MapPanel/";

    /// <summary>
    /// Seeding the level before the lobby loads decides which maps show as locked.
    /// </summary>
    static void OpenMaps(int level)
    {
        GameRun.Lobby(() => PlayerPrefs.SetInt("Level", level));
        Engine.Click(Engine.FindPath("Canvas/MainPanel/startBtnN"));
        Engine.RunFrames(2);
    }

    [Fact]
    public void MapZeroIsSelectedAndNamedInTheLobby()
    {
        OpenMaps(1);
        // Map 0 is unlocked even at level 1.
        Assert.False(Engine.FindPath(Maps + "grids_0/Lock").activeSelf);
        Assert.Equal(GameConst.allMapNames[1], GameRun.Text(Maps + "grids_1/MapNameBg/NameTxt"));

        Engine.Click(Engine.FindPath(Maps + "grids_0"));

        // The -1 default tells a missing key apart from a saved map 0.
        Assert.Equal(0, PlayerPrefs.GetInt("curMapIndex", -1));
        // Choosing a map closes the panel.
        Assert.False(Engine.FindPath(Maps.TrimEnd('/')).activeSelf);
        Assert.Equal(GameConst.allMapNames[0], GameRun.Text("Canvas/MainPanel/curMapNameTxt"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ALockedMapStaysLockedBelowItsLevel()
    {
        OpenMaps(1);
        Engine.Click(Engine.FindPath(Maps + "grids_2"));

        Assert.True(Engine.FindPath(Maps + "grids_2/Lock").activeSelf);
        // Clicking a locked map leaves map 0 selected and the panel open.
        Assert.Equal(0, AccountData.curMapIndex);
        Assert.DoesNotContain(2, AccountData.GetUnlockMapIndex());
        Assert.True(Engine.FindPath(Maps.TrimEnd('/')).activeSelf);
    }

    [Fact]
    public void AtItsLevelAMapUnlocksAndIsSelected()
    {
        OpenMaps(10);
        Engine.Click(Engine.FindPath(Maps + "grids_2"));

        Assert.False(Engine.FindPath(Maps + "grids_2/Lock").activeSelf);
        // Unlocking saves Map_2 as 1 as well as selecting the map.
        Assert.Equal(1, PlayerPrefs.GetInt("Map_2"));
        Assert.Contains(2, AccountData.GetUnlockMapIndex());
        Assert.Equal(2, PlayerPrefs.GetInt("curMapIndex"));
        Assert.Equal(GameConst.allMapNames[2], GameRun.Text("Canvas/MainPanel/curMapNameTxt"));
    }

    [Fact]
    public void AReachedRankRewardUnlocksOnceAndAHigherOneWaits()
    {
        GameRun.Lobby(() => PlayerPrefs.SetInt("Level", 3));
        Engine.Click(Engine.FindPath("Canvas/MainPanel/DwBtn"));
        Engine.RunFrames(2);
        int rows = Table_level.data.Count;
        string row = "UIRoot/DialogRoot/NormalUI/UnLockDwPanel/allDwItems_";

        // Level 2's reward (a skill) is reached: claiming it saves the skill.
        Engine.Click(Engine.FindPath(row + (rows - 2) + "/lightBg/mapIcon"));
        Assert.Contains(Table_level.data[2].reward_id, AccountData.GetUnlockKillIndex());
        // The claimed skill is expected to be saved as UnLockIcon_1.
        Assert.Equal(1, PlayerPrefs.GetInt("UnLockIcon_1"));
        // The row's highlight image turns off after the claim.
        Assert.False(GameRun.Find<UnityEngine.UI.Image>(row + (rows - 2) + "/lightBg").enabled);

        // Level 3's reward is gold, paid once.
        Engine.Click(Engine.FindPath(row + (rows - 3) + "/lightBg/mapIcon"));
        // Clicking twice must pay only once, so gold equals a single reward from a start of zero.
        Engine.Click(Engine.FindPath(row + (rows - 3) + "/lightBg/mapIcon"));
        Assert.Equal(Table_level.data[3].reward_num, AccountData.gold);

        // Level 4's reward is not reached yet.
        Engine.Click(Engine.FindPath(row + (rows - 4) + "/lightBg/mapIcon"));
        // At level 3 the level 4 reward stays unsaved and the tip text is shown.
        Assert.Equal(0, PlayerPrefs.GetInt("UnLockIcon_3"));
        Assert.Equal("获得更高段位解锁该奖励", GameRun.Text("UIRoot/DialogRoot/NormalUI/Tips(Clone)/text"));
    }

    [Fact]
    public void AtTheTopRankEveryRowIsFull()
    {
        GameRun.Lobby(() => PlayerPrefs.SetInt("Level", Table_level.data.Count));
        Engine.Click(Engine.FindPath("Canvas/MainPanel/DwBtn"));
        Engine.RunFrames(2);
        // Checks the first row and the middle one; at the top level both sliders are full.
        foreach (int row in new[] { 0, Table_level.data.Count / 2 })
        {
            Assert.Equal(1f, GameRun.Find<UnityEngine.UI.Slider>("UIRoot/DialogRoot/NormalUI/UnLockDwPanel/allDwItems_" + row + "/Slider").value);
        }
    }
}
