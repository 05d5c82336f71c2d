using ByteDance.Union;

/// <summary>
/// The game's wrapper of the ad SDK: one loaded reward ad and one full-screen ad per instance, each
/// shown once and reloaded by MyAD.
/// </summary>
public class UnionSDK
{
    private AdNative adNative = new AdNative();
    private RewardVideoAd rewardAd;
    private RewardVideoAd fullScreenAd;

    public void LoadAd(AdType adType, string codeId, UnionFullScreenAdHandle handle)
    {
        bool fullScreen = adType == AdType.FullScreen;
        AdSlot slot = new AdSlot(codeId, fullScreen ? AdSlotType.FullScreenVideo : AdSlotType.RewardVideo, AdOrientation.Vertical);
        adNative.LoadRewardVideoAd(slot, ad =>
        {
            ad.SetRewardAdInteractionListener(handle);
            if (fullScreen)
            {
                fullScreenAd = ad;
            }
            else
            {
                rewardAd = ad;
            }
        });
    }

    public void ShowAd(AdType adType)
    {
        RewardVideoAd ad = adType == AdType.FullScreen ? fullScreenAd : rewardAd;
        if (ad == null)
        {
            return;
        }

        ad.ShowRewardVideoAd();
        if (adType == AdType.FullScreen)
        {
            fullScreenAd = null;
        }
        else
        {
            rewardAd = null;
        }
    }

    public void DisposeAds()
    {
        rewardAd?.Dispose();
        fullScreenAd?.Dispose();
        rewardAd = null;
        fullScreenAd = null;
    }
}
