/*
 * Checks the lobby's main panel against saved player prefs and the level table, and checks the
 * settings dialog's language switch. The first test seeds gold, level, a box index and an unlock
 * time 100 s in the past, then reads the box countdown before and after five seconds of game time.
 * The second test counts changeLanguage events while English is chosen.
 */
using System;
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LobbyTests
{
    const string Main = "Canvas/MainPanel/";
    const string Dialogs = "UIRoot/DialogRoot/NormalUI/";

    [Fact]
    public void LobbyShowsTheSavedAccountAndCountsTheBoxDown()
    {
        // The unlock time is saved 100 s in the past as year-month-day hour:minute:second with no
        // zero padding, so the countdown has already run 100 s.
        DateTime started = DateTime.Now.AddSeconds(-100);
        GameRun.Lobby(() =>
        {
            PlayerPrefs.SetInt("Gold", 1234);
            PlayerPrefs.SetInt("Level", 6);
            PlayerPrefs.SetString("allBoxIndex", "1_");
            PlayerPrefs.SetString("unLockBoxTime", started.Year + "-" + started.Month + "-" + started.Day + " " +
                                                   started.Hour + ":" + started.Minute + ":" + started.Second);
        });

        Assert.Equal("1234", GameRun.Text(Main + "goldTxt"));
        // Level 6 is looked up directly as index 6 of the level table.
        Assert.Equal(Table_level.data[6].level_name, GameRun.Text(Main + "curDwTxt"));
        Assert.Equal(Table_level.data[6].level_num, GameRun.Text(Main + "DwBtn/segmentImg/Text"));
        Assert.Equal(GameConst.allMapNames[0], GameRun.Text(Main + "curMapNameTxt"));
        Assert.Equal("1", GameRun.Text(Main + "boxIndexTxt"));
        Assert.True(Engine.FindPath(Main + "box").activeSelf);

        TimeSpan before = Countdown();
        Engine.RunSeconds(5);
        // Five seconds of game time must take exactly five seconds off the countdown.
        Assert.Equal(5, (before - Countdown()).TotalSeconds);
        Assert.Empty(Engine.Errors);
    }

    static TimeSpan Countdown()
    {
        // The timer text is read as minutes:seconds, so 02:30 gives 150 s; any third part is
        // ignored.
        string[] parts = GameRun.Text(Main + "boxTimerTxt").Split(':');
        return new TimeSpan(0, int.Parse(parts[0]), int.Parse(parts[1]));
    }

    [Fact]
    public void SettingsSwitchTheLanguageAndClose()
    {
        GameRun.Lobby();
        int raised = 0;
        // Counts how many times the language change event fires.
        Singleton<DelegateMgr>.Instance.changeLanguage += () => raised++;

        Engine.Click(Engine.FindPath(Main + "settingBtn"));
        GameObject panel = Engine.FindPath(Dialogs + "SettingPanel");
        Assert.True(panel.activeSelf);
        // Two frames let the dialog finish opening before its button is clicked.
        Engine.RunFrames(2);
        Engine.Click(Engine.FindPath(Dialogs + "SettingPanel/englishBtn"));

        // Language 1 is the value the English button stores, both in memory and in prefs.
        Assert.Equal(1, AccountData.language);
        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
        Assert.Equal(1, raised);
        Assert.False(panel.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
