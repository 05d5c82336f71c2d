/*
 * Public setters for a splash interaction listener and a download listener; both return without
 * using the listener.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class BUExpressSplashAd
    {
        public void SetSplashInteractionListener(ISplashAdInteractionListener listener)
        {
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {

        }
    }
}
