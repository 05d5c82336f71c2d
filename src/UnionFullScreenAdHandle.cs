using ByteDance.Union;
using FrameWork;

/// <summary>
/// Hears an ad play out and tells the panel that asked for it (AccountData.panelType): the reward
/// and then the close.
/// </summary>
public class UnionFullScreenAdHandle : IRewardAdInteractionListener
{
    public void OnAdShow()
    {
    }

    public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        if (rewardVerify && AccountData.panelType == PanelType.StrongPanel)
        {
            Singleton<DelegateMgr>.Instance.strongPanelAD?.Invoke();
        }
    }

    public void OnAdClose()
    {
        if (AccountData.panelType == PanelType.StrongPanel)
        {
            Singleton<DelegateMgr>.Instance.strongPanelCloseAD?.Invoke();
        }
    }
}
