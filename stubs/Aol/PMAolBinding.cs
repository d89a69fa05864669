// Stand-in for the AOL ad SDK and its Unity binding (PMAolBinding): the static calls into the
// native SDK. A load fills when the SDK was initialized with a non-empty site id, else it fails.
// As native callbacks do, every result arrives on a later frame, through AOLManager's events.
using System;
using System.Collections.Generic;

public static class PMAolBinding
{
    private static string site;
    private static string interstitialPlacement;
    private static string videoPlacement;
    private static readonly HashSet<string> readyPlacements = new HashSet<string>();

    /// <summary>
    /// Results not yet delivered, oldest first: the name of the AOLManager event to raise, and the
    /// change to the SDK's state that comes with it (or null).
    /// </summary>
    internal static readonly Queue<Tuple<string, Action>> callbacks = new Queue<Tuple<string, Action>>();

    /// <summary>
    /// Sets up the SDK for these placements: nothing is loaded, nothing is waiting to be delivered.
    /// </summary>
    public static void Initialize(string siteId, string interstitialId, string bannerId, string videoId)
    {
        site = siteId;
        interstitialPlacement = interstitialId;
        videoPlacement = videoId;
        readyPlacements.Clear();
        callbacks.Clear();
    }

    public static void LoadInterstitial()
    {
        Load(interstitialPlacement, "AOLInterstitialLoadSuccesEvent", "AOLInterstitialLoadFailEvent");
    }

    public static bool IsInterstitialReady()
    {
        return readyPlacements.Contains(interstitialPlacement);
    }

    public static void ShowInterstitial()
    {
        Show(interstitialPlacement, "AOLInterstitialAdDidDisplayEvent", "AOLInterstitiaEndEvent", "AOLInterstitialShowDidFailWithError");
    }

    public static void ShowBanner()
    {
        callbacks.Enqueue(Tuple.Create("AOLBannerSuccesEvent", (Action)null));
    }

    public static void HideBanner()
    {
        callbacks.Enqueue(Tuple.Create("AOLBannerClosedEvent", (Action)null));
    }

    public static void LoadVideo()
    {
        Load(videoPlacement, "AOLVideoLoadSuccesEvent", "AOLVideoLoadFailEvent");
    }

    public static bool IsVideoReady()
    {
        return readyPlacements.Contains(videoPlacement);
    }

    public static void ShowVideo()
    {
        Show(videoPlacement, "AOLVideoAdDidDisplayEvent", "AOLVideoEndEvent", "AOLVideoShowDidFailWithError");
    }

    /// <summary>
    /// The placement is ready once the success callback is delivered.
    /// </summary>
    private static void Load(string placement, string succeeded, string failed)
    {
        if (string.IsNullOrEmpty(site))
        {
            callbacks.Enqueue(Tuple.Create(failed, (Action)null));
        }
        else
        {
            callbacks.Enqueue(Tuple.Create(succeeded, (Action)(() => readyPlacements.Add(placement))));
        }
    }

    /// <summary>
    /// A ready ad is used up by its show: displayed, then ended. With none ready the show fails.
    /// </summary>
    private static void Show(string placement, string displayed, string ended, string failed)
    {
        if (readyPlacements.Remove(placement))
        {
            callbacks.Enqueue(Tuple.Create(displayed, (Action)null));
            callbacks.Enqueue(Tuple.Create(ended, (Action)null));
        }
        else
        {
            callbacks.Enqueue(Tuple.Create(failed, (Action)null));
        }
    }
}
