/*
 * Wraps an Android ad object so Unity code can open its dislike dialog and receive the user's
 * choice. SetDislikeInteractionCallback wraps a C# listener in a DislikeInteractionCallback proxy
 * and hands it to the Java object. When the Java side calls the proxy, the call is posted through
 * UnityDispatcher.PostTask rather than run on the spot.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class AdDislike
    {
        /// <summary>
        /// Java-side ad object; every public method here forwards a call to it by Java method name.
        /// </summary>
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            DislikeInteractionCallback callback = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", callback);
        }
    }

    /// <summary>
    /// Unity routes Java calls on this proxy to methods with matching names, so onSelected,
    /// onCancel and onRefuse must keep the Java casing.
    /// </summary>
    internal sealed class DislikeInteractionCallback : AndroidJavaProxy
    {
        private readonly IDislikeInteractionListener listener;

        public DislikeInteractionCallback(IDislikeInteractionListener listener)
            : base("com.bytedance.sdk.openadsdk.TTAdDislike$DislikeInteractionCallback")
        {
            this.listener = listener;
        }

        public void onSelected(int index, string value)
        {
            UnityDispatcher.PostTask(() => listener.OnSelected(index, value));
        }

        public void onCancel()
        {
            UnityDispatcher.PostTask(() => listener.OnCancel());
        }
        
        public void onRefuse()
        {
            UnityDispatcher.PostTask(() => listener.OnRefuse());
        }
    }
}
