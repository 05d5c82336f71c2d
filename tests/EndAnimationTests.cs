using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class EndAnimationTests
{
    const string End = "UIRoot/DialogRoot/NormalUI/EndPanel/";

    [Fact]
    public void AtLevelNineTwoStarsAreLitTheThirdFliesAndTheGemShows()
    {
        int raised = 0;
        GameRun.WinMatch(() => PlayerPrefs.SetInt("Level", 8));
        Singleton<DelegateMgr>.Instance.endPanelAnim += () => raised++;

        Assert.True(Engine.FindPath(End + "allXingXing_0").activeSelf);
        Assert.True(Engine.FindPath(End + "allXingXing_1").activeSelf);
        Assert.False(Engine.FindPath(End + "allXingXing_2").activeSelf);
        Assert.True(Engine.FindPath(End + "allBaoShi_1").activeSelf);
        Assert.Equal("allDwImages_1", GameRun.Find<UnityEngine.UI.Image>(End + "dW_Icon").sprite.name);

        Engine.RunSeconds(1f);
        Assert.True(Engine.FindPath(End + "allXingXingFly_2").activeSelf);
        Assert.Equal(0, raised);

        Engine.RunSeconds(1.6f);
        Assert.Equal("GameMain", Engine.ActiveScene);
        Assert.Equal(1, raised);
        Assert.False(Engine.FindPath(End.TrimEnd('/')).activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
