using UnityEngine;
using FrameWork;


/// <summary>
/// Holds three reward-ad SDK instances, one per entry point: hall (A), strong panel (B), end panel
/// (C).
/// </summary>
public class MyAD : MonoBehaviour
{
    UnionSDK sdkA;
    UnionSDK sdkB;
    UnionSDK sdkC;
    public static MyAD myAD;

    /// <summary>
    /// Runs before the first scene loads so the phone-state permission request starts as early as
    /// possible.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Init()
    {
        UnityEngine.Debug.Log("初始化，权限申请要尽可能早");
        AndroidPermissionMgr.permissionList.Add("android.permission.READ_PHONE_STATE");
        AndroidPermissionMgr.StartCheckPermission(0.02f);
    }

    private void Awake()
    {
        Init();
    }

    private void Start()
    {
        Tracking.Instance.init("YOUR_TRACKING_APP_KEY", "_chuanshanjia_");
        Tracking.Instance.setPrintLog(true);
        sdkA = new UnionSDK();
        sdkB = new UnionSDK();
        sdkC = new UnionSDK();
        myAD = this;
        // Clears slot A before its first load.
        sdkA.DisposeAds();
        sdkA.LoadAd(AdType.Reward, "YOUR_REWARD_AD_SLOT_A", new UnionFullScreenAdHandle());
        // Other screens trigger ads through these DelegateMgr events.
        Singleton<DelegateMgr>.Instance.strongPanelPlayAD += ShowRewardAdStrongPanel;
        Singleton<DelegateMgr>.Instance.endPanelPlayAD += ShowRewardAdEndPanel;
        Singleton<DelegateMgr>.Instance.hallPlayAD += ShowRewardAd;
        Singleton<DelegateMgr>.Instance.loadStrongPanelAD += LoadFullScreenAd;
        Singleton<DelegateMgr>.Instance.loadEndPanelAD += LoadRewardAd;
        // Requests all three reward slots every 5 seconds so each is ready when shown.
        InvokeRepeating("LoadingAD", 0, 5);
        InvokeRepeating("ListenGameTime", 0, 60);
    }


    private void LoadingAD()
    {
        sdkA.LoadAd(AdType.Reward, "YOUR_REWARD_AD_SLOT_A", new UnionFullScreenAdHandle());
        sdkB.LoadAd(AdType.Reward, "YOUR_REWARD_AD_SLOT_B", new UnionFullScreenAdHandle());
        sdkC.LoadAd(AdType.Reward, "YOUR_REWARD_AD_SLOT_C", new UnionFullScreenAdHandle());
    }

    private void DisposeAds()
    {
        sdkA.DisposeAds();

    }

    private void ShowFullScreenAd()
    {
        AccountData.adType = AdType.FullScreen;
        sdkA.ShowAd(AdType.FullScreen);
    }

    private void LoadFullScreenAd()
    {
    }


    private void ShowRewardAd()
    {
        AccountData.adType = AdType.Reward;
        sdkA.ShowAd(AdType.Reward);
    }

    private void ShowRewardAdStrongPanel()
    {
        AccountData.adType = AdType.Reward;
        sdkB.ShowAd(AdType.Reward);
    }

    private void ShowRewardAdEndPanel()
    {
        AccountData.adType = AdType.Reward;
        sdkC.ShowAd(AdType.Reward);
    }

    private void LoadRewardAd()
    {
    }

    private void ListenGameTime()
    {
    }

}
