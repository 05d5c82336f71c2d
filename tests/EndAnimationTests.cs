using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class EndAnimationTests
{
    const string End = "UIRoot/DialogRoot/EndPanel/";

    [Fact]
    public void AtLevelNineTwoStarsAreLitTheThirdFliesAndTheGemShows()
    {
        GameRun.Lobby(() => PlayerPrefs.SetInt("Level", 9));
        int raised = 0;
        Singleton<DelegateMgr>.Instance.endPanelAnim += () => raised++;

        Engine.FindPath(End.TrimEnd('/')).SetActive(true);
        Assert.True(Engine.FindPath(End + "allXingXing_0").activeSelf);
        Assert.True(Engine.FindPath(End + "allXingXing_1").activeSelf);
        Assert.False(Engine.FindPath(End + "allXingXing_2").activeSelf);
        Assert.True(Engine.FindPath(End + "allBaoShi_1").activeSelf);
        Assert.Equal("allDwImages_1", GameRun.Find<UnityEngine.UI.Image>(End + "dW_Icon").sprite.name);

        Engine.RunSeconds(1.1f);
        Assert.True(Engine.FindPath(End + "allXingXingFly_2").activeSelf);
        Assert.Equal(0, raised);

        Engine.RunSeconds(1.5f);
        Assert.Equal(1, raised);
        Assert.False(Engine.FindPath(End.TrimEnd('/')).activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheWonBoxFliesToTheLobbyAndRefreshesTheCount()
    {
        GameRun.Lobby();
        GameData.allBoxIndex.Add(1);
        AccountData.playEndGetBoxAnim = true;

        // A loading of 2 s, as on the way back to the lobby, asks for the flight when it ends.
        AccountData.loadTime = 2;
        Singleton<DelegateMgr>.Instance.loadPanelAnim();
        Engine.RunSeconds(2.1f);
        GameObject anim = Engine.FindPath("UIRoot/DialogRoot/EndGetBoxAnim");
        Assert.True(anim.activeSelf);
        Assert.False(AccountData.playEndGetBoxAnim);
        Assert.Equal("0", GameRun.Text("Canvas/MainPanel/boxIndexTxt"));

        Engine.RunSeconds(2.7f);
        Assert.False(anim.activeSelf);
        Assert.Equal("1", GameRun.Text("Canvas/MainPanel/boxIndexTxt"));
    }
}
