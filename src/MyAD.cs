/*
 * Manages rewarded video ads through three UnionSDK instances, one each for the hall, the
 * strongPanel and the end panel. Start creates them, registers the show methods on DelegateMgr
 * events, and reloads all three slots every 5 seconds. Each show method records the ad type in
 * AccountData.adType before showing. Init, which queues the phone state permission and starts the
 * permission check, runs before the first scene loads and again in Awake.
 */
using UnityEngine;
using FrameWork;


public class MyAD : MonoBehaviour
{
    UnionSDK hallAdSdk;
    UnionSDK strongPanelAdSdk;
    UnionSDK endPanelAdSdk;
    public static MyAD myAD;

    /// <summary>
    /// The attribute makes Unity call this static method before the first scene loads, with no
    /// instance needed.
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
        hallAdSdk = new UnionSDK();
        strongPanelAdSdk = new UnionSDK();
        endPanelAdSdk = new UnionSDK();
        // myAD exposes this instance statically only once Start has run.
        myAD = this;
        hallAdSdk.DisposeAds();
        hallAdSdk.LoadAd(AdType.Reward, "YOUR_REWARD_AD_SLOT_A", new UnionFullScreenAdHandle());
        Singleton<DelegateMgr>.Instance.strongPanelPlayAD += ShowRewardAdStrongPanel;
        Singleton<DelegateMgr>.Instance.endPanelPlayAD += ShowRewardAdEndPanel;
        Singleton<DelegateMgr>.Instance.hallPlayAD += ShowRewardAd;
        Singleton<DelegateMgr>.Instance.loadStrongPanelAD += LoadFullScreenAd;
        Singleton<DelegateMgr>.Instance.loadEndPanelAD += LoadRewardAd;
        // Loading repeats every 5 seconds starting immediately, and ListenGameTime repeats every
        // 60 seconds.
        InvokeRepeating("LoadingAD", 0, 5);
        InvokeRepeating("ListenGameTime", 0, 60);
    }


    private void LoadingAD()
    {
        hallAdSdk.LoadAd(AdType.Reward, "YOUR_REWARD_AD_SLOT_A", new UnionFullScreenAdHandle());
        strongPanelAdSdk.LoadAd(AdType.Reward, "YOUR_REWARD_AD_SLOT_B", new UnionFullScreenAdHandle());
        endPanelAdSdk.LoadAd(AdType.Reward, "YOUR_REWARD_AD_SLOT_C", new UnionFullScreenAdHandle());
    }

    private void DisposeAds()
    {
        hallAdSdk.DisposeAds();

    }

    private void ShowFullScreenAd()
    {
        AccountData.adType = AdType.FullScreen;
        hallAdSdk.ShowAd(AdType.FullScreen);
    }

    private void LoadFullScreenAd()
    {
    }


    private void ShowRewardAd()
    {
        AccountData.adType = AdType.Reward;
        hallAdSdk.ShowAd(AdType.Reward);
    }

    private void ShowRewardAdStrongPanel()
    {
        AccountData.adType = AdType.Reward;
        strongPanelAdSdk.ShowAd(AdType.Reward);
    }

    private void ShowRewardAdEndPanel()
    {
        AccountData.adType = AdType.Reward;
        endPanelAdSdk.ShowAd(AdType.Reward);
    }

    private void LoadRewardAd()
    {
    }

    private void ListenGameTime()
    {
    }

}
