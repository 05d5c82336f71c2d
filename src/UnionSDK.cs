using ByteDance.Union;

/// <summary>
/// The game's wrapper of the ad SDK: one loaded video ad per instance, shown once and reloaded by MyAD.
/// </summary>
public class UnionSDK
{
    private AdNative adNative = new AdNative();
    private RewardVideoAd rewardAd;

    public void LoadAd(AdType adType, string codeId, UnionFullScreenAdHandle handle)
    {
        adNative.LoadRewardVideoAd(new AdSlot(codeId, AdSlotType.RewardVideo, AdOrientation.Vertical), ad =>
        {
            ad.SetRewardAdInteractionListener(handle);
            rewardAd = ad;
        });
    }

    public void ShowAd(AdType adType)
    {
        if (rewardAd == null)
        {
            return;
        }

        rewardAd.ShowRewardVideoAd();
        rewardAd = null;
    }

    public void DisposeAds()
    {
        rewardAd?.Dispose();
        rewardAd = null;
    }
}
