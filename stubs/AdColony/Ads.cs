// Stand-in for the AdColony SDK's Unity API (AdColony.Ads): configures the app's zones, requests
// and shows ads. A request for a zone given to Configure fills, any other fails. As native callbacks
// do, every callback arrives on a later frame; a small object the stand-in creates delivers them.
// Ads never expire here, so OnExpiring is never raised.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public static class Ads
    {
        private static readonly List<string> zones = new List<string>();
        private static MonoBehaviour dispatcher;

        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
#pragma warning disable CS0067
        public static event Action<InterstitialAd> OnExpiring;
#pragma warning restore CS0067

        /// <summary>
        /// Raised with the zone id, success, the reward's name and amount.
        /// </summary>
        public static event Action<string, bool, string, int> OnRewardGranted;

        /// <summary>
        /// The zones given here replace those of an earlier call.
        /// </summary>
        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            zones.Clear();
            zones.AddRange(zoneIds);
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            bool fills = zones.Contains(zoneId);
            Later(() =>
            {
                if (fills)
                {
                    if (OnRequestInterstitial != null)
                    {
                        OnRequestInterstitial(new InterstitialAd(zoneId));
                    }
                }
                else
                {
                    if (OnRequestInterstitialFailed != null)
                    {
                        OnRequestInterstitialFailed();
                    }
                    if (OnRequestInterstitialFailedWithZone != null)
                    {
                        OnRequestInterstitialFailedWithZone(zoneId);
                    }
                }
            });
        }

        /// <summary>
        /// Set by the host when the viewer will close the next ad shown before it ends.
        /// </summary>
        public static bool NextAdClosedEarly;

        /// <summary>
        /// The ad opens, grants its reward (unsuccessful when closed early) and closes. No virtual
        /// currency is set up for the zone here, so the reward has no name and an amount of 1.
        /// </summary>
        public static void ShowAd(InterstitialAd ad)
        {
            bool completed = !NextAdClosedEarly;
            NextAdClosedEarly = false;
            Later(() =>
            {
                if (OnOpened != null)
                {
                    OnOpened(ad);
                }
                if (OnRewardGranted != null)
                {
                    OnRewardGranted(ad.zoneId, completed, string.Empty, 1);
                }
                if (OnClosed != null)
                {
                    OnClosed(ad);
                }
            });
        }

        private static void Later(Action callback)
        {
            if (!dispatcher)
            {
                dispatcher = new GameObject("AdColony").AddComponent<MonoBehaviour>();
            }
            dispatcher.StartCoroutine(OnNextFrame(callback));
        }

        private static IEnumerator OnNextFrame(Action callback)
        {
            yield return null;
            callback();
        }
    }
}
