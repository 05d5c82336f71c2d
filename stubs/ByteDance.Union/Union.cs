// Stand-in for the ad SDK under the game's own UnionSDK wrapper: the types src uses and does not hold,
// and the ad network itself. It loads an ad at once, and a shown ad plays for a short while (frames of the
// engine stand-in), then reports its reward and its close to the listener.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public enum AdSlotType { Banner, InteractionAd, Splash, CachedSplash, Feed, RewardVideo, FullScreenVideo, DrawFeed }
    public enum AdOrientation { Vertical, Horizontal }

    public interface IDislikeInteractionListener
    {
        void OnSelected(int var1, string var2);
        void OnCancel();
        void OnRefuse();
    }

    public interface ISplashAdInteractionListener { }
    public interface IAppDownloadListener { }

    /// <summary>Runs posted tasks on the main thread, in the next frame.</summary>
    public static class UnityDispatcher
    {
        static readonly List<Action> tasks = new List<Action>();

        static UnityDispatcher()
        {
            UnityStandIn.Engine.Frame += () =>
            {
                Action[] now;
                lock (tasks)
                {
                    now = tasks.ToArray();
                    tasks.Clear();
                }
                foreach (Action task in now) UnityStandIn.Engine.Guard(task);
            };
        }

        public static void PostTask(Action task)
        {
            lock (tasks) tasks.Add(task);
        }
    }
}

namespace ByteDance.Union
{
    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
        void OnAdClose();
    }

    public sealed class AdSlot
    {
        public AdSlot(string codeId, AdSlotType type, AdOrientation orientation)
        {
            CodeId = codeId;
        }

        public string CodeId { get; }
    }

    /// <summary>The ad network: a load is answered at once with a ready video ad.</summary>
    public sealed class AdNative
    {
        public void LoadRewardVideoAd(AdSlot slot, Action<RewardVideoAd> onLoad) => onLoad(new RewardVideoAd(slot));
    }

    /// <summary>A loaded video ad: shown once, it plays for PlaySeconds, then reports its reward and its close.</summary>
    public sealed class RewardVideoAd : IDisposable
    {
        public const float PlaySeconds = 1f;
        IRewardAdInteractionListener listener;
        bool disposed;

        internal RewardVideoAd(AdSlot slot) { Slot = slot; }

        public AdSlot Slot { get; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener l) => listener = l;

        public void ShowRewardVideoAd()
        {
            if (disposed || listener == null) return;
            listener.OnAdShow();
            float end = Time.time + PlaySeconds;
            Action tick = null;
            tick = () =>
            {
                if (Time.time < end) return;
                UnityStandIn.Engine.Frame -= tick;
                listener.OnRewardVerify(true, 1, Slot.CodeId);
                listener.OnAdClose();
            };
            UnityStandIn.Engine.Frame += tick;
        }

        public void Dispose() => disposed = true;
    }
}
