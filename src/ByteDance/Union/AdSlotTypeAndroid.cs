/*
 * Extension method giving each AdSlotType the integer code expected on the Android side, called as
 * type.ToAndroid().
 */
using System;

namespace ByteDance.Union
{
    internal static class AdSlotTypeAndroid
    {
        public static int ToAndroid(this AdSlotType type)
        {
            switch (type)
            {
                case AdSlotType.Banner: return 1;
                case AdSlotType.InteractionAd: return 2;
                case AdSlotType.Splash: return 3;
                case AdSlotType.CachedSplash: return 4;
                case AdSlotType.Feed: return 5;
                // The codes are not contiguous: no case returns 6, so RewardVideo maps to 7.
                case AdSlotType.RewardVideo: return 7;
                case AdSlotType.FullScreenVideo: return 8;
                case AdSlotType.DrawFeed: return 9;
                // Unlisted values throw instead of returning a code.
                default: throw new NotSupportedException($"Unknown AdSlotType: {type}");
            }
        }
    }
}
