// Stand-in for the YouAppi ad SDK's Java wrapper on Android (com.aidem.youappi.YouAppiWrapper),
// reached through AndroidJavaClass and AndroidJavaObject. It loads only after init, shows only what
// was loaded after the last init, and logs what it did through Debug.Log.
using UnityEngine;

namespace com.aidem.youappi
{
    public class YouAppiWrapper
    {
        private static YouAppiWrapper instance;
        private bool initialized;
        private bool videoLoaded;
        private bool interstitialLoaded;

        public static YouAppiWrapper getInstance()
        {
            Debug.Log("YouAppi: getInstance");
            if (instance == null)
            {
                instance = new YouAppiWrapper();
            }
            return instance;
        }

        public void init(string token)
        {
            init(token, null, null);
        }

        public void init(string token, string interstitialId, string videoId)
        {
            initialized = true;
            videoLoaded = false;
            interstitialLoaded = false;
            Debug.Log("YouAppi: init " + token + (interstitialId == null ? "" : " " + interstitialId + " " + videoId));
        }

        public void loadRewardedVideo()
        {
            videoLoaded = Load("rewarded video");
        }

        public void showRewardedVideo()
        {
            Show("rewarded video", videoLoaded);
            videoLoaded = false;
        }

        public void loadInterstitial()
        {
            interstitialLoaded = Load("interstitial");
        }

        public void showInterstitial()
        {
            Show("interstitial", interstitialLoaded);
            interstitialLoaded = false;
        }

        private bool Load(string ad)
        {
            Debug.Log(initialized ? "YouAppi: " + ad + " loaded" : "YouAppi: " + ad + " not loaded, no init");
            return initialized;
        }

        private static void Show(string ad, bool loaded)
        {
            Debug.Log(loaded ? "YouAppi: " + ad + " shown" : "YouAppi: " + ad + " not shown, none loaded");
        }
    }
}
