/*
 * Checks the AOL and AdColony ad providers and the YouAppi binding by the order of the events they
 * raise, running the inherited Frames between calls. Record subscribes to the video events both
 * providers share and appends one short string per event to a list. A test adds its provider's own
 * events to that same list, so one assertion compares the whole sequence. Tests that change
 * process-wide state, such as Console.Out or the Screen size and dpi, put it back before
 * asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : SceneTest
{
    static AOLProvider NewAol(string siteId)
    {
        AOLProvider aol = new GameObject("AOL").AddComponent<AOLProvider>();
        // The second string prefixes every placement id, as the orientation test checks with
        // "game_inter", "game_video" and "game_banner".
        aol.Initialize(null, new[] { siteId, "game" });
        return aol;
    }

    static AdColonyProvider NewAdColony(string zone)
    {
        AdColonyProvider adColony = new GameObject("AdColony").AddComponent<AdColonyProvider>();
        adColony.Initialize(null, new[] { "app", zone });
        return adColony;
    }

    /// <summary>
    /// The constraint lets one helper serve AOL and AdColony alike; the list fills as events fire,
    /// so it is read only after the frames that raise them.
    /// </summary>
    static List<string> Record<T>(T provider) where T : IProvider, IVideoAds, IVideoTracking
    {
        List<string> seen = new List<string>();
        provider.FalseBackFromBackgroundEvent += () => seen.Add("background");
        provider.VideoCachedSuccessfulEvent += tag => seen.Add("video cached " + tag);
        provider.VideoCachedFailEvent += tag => seen.Add("video failed " + tag);
        provider.VideoDisplayEvent += tag => seen.Add("video shown " + tag);
        provider.VideoWatchedWithSuccessEvent += points => seen.Add("reward " + points);
        provider.FailWhileWathchingVideoEvent += () => seen.Add("video show failed");
        return seen;
    }

    [Fact]
    public void AolInterstitialBannerAndVideoRaiseTheProviderEventsTaggedAol()
    {
        AOLProvider aol = NewAol("site");
        List<string> seen = Record(aol);
        aol.InterstitialCachedSuccessfulEvent += tag => seen.Add("inter cached " + tag);
        aol.InterstitialDisplayEvent += tag => seen.Add("inter shown " + tag);
        aol.EndOfAdEvent += () => seen.Add("inter ended");
        aol.BannerHideEvent += () => seen.Add("banner hidden");

        aol.CacheInterstitial("menu");
        // The cached event is expected only after a frame has run, so the check follows Frames(1).
        Frames(1);
        Assert.True(aol.IsInterstitialCached());
        aol.ShowAd("menu");
        // No frame runs between ShowAd, ShowBanner and HideBanner; ShowBanner adds nothing to the
        // list, while HideBanner adds "banner hidden".
        aol.ShowBanner(BannerPosition.Bottom);
        aol.HideBanner();
        aol.CacheVideo("coins");
        Frames(1);
        aol.ShowVideoForCoin("coins");
        // Three frames let the shown video run to its reward of 1.
        Frames(3);

        Assert.Equal(new[] { "inter cached AOL", "background", "inter shown AOL", "inter ended", "banner hidden",
            "video cached AOL", "background", "video shown AOL", "reward 1" }, seen);
        Assert.False(aol.IsInterstitialCached());
    }

    [Fact]
    public void AdColonyCachedVideoShowsRewardsAndDisablesTouchesMeanwhile()
    {
        AdColonyProvider adColony = NewAdColony("zone");
        List<string> seen = Record(adColony);
        adColony.GetVideoRequestEvent += (tag, variant) => seen.Add("request " + tag + " " + variant);
        adColony.TouchesDisableEvent += () => seen.Add("touches off");
        adColony.TouchesEnableEvent += () => seen.Add("touches on");
        adColony.VideoWatchingCaneceledEvent += () => seen.Add("canceled");

        adColony.CacheVideo("coins");
        Frames(1);
        Assert.True(adColony.IsVideoAvailable());
        // This listener is added only after the first video is cached, so the reward of the first
        // show is what caches "next".
        adColony.VideoWatchedWithSuccessEvent += points => adColony.CacheVideo("next");
        adColony.ShowVideoForCoin("coins");
        Frames(3);
        // Set only after the first video has finished, so only the second show is closed early.
        AdColony.Ads.NextAdClosedEarly = true;
        adColony.ShowVideoForCoin("next");
        Frames(3);

        // The SDK grants the reward and then closes the ad: the provider reports one reward, and a
        // listener caches the next video. That one is closed before its end: no reward.
        Assert.Equal(new[] { "request AC coins", "video cached AC", "touches off", "background", "video shown AC",
            "reward 1", "request AC next", "touches on", "video cached AC", "touches off", "background", "video shown AC",
            "canceled", "touches on" }, seen);
        Assert.False(adColony.IsVideoAvailable());
    }

    [Fact]
    public void YouAppiCallsReachTheJavaWrapperFetchedOnce()
    {
        // The binding's console lines are captured in a StringWriter; the old writer comes back
        // before the assertion.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        YouAppiBinding.Initialize("token");
        YouAppiBinding.LoadVideo();
        YouAppiBinding.ShowVideo();
        YouAppiBinding.Initialize("token", "inter", "video");
        YouAppiBinding.LoadInterstitial();
        YouAppiBinding.ShowInterstitial();
        Console.SetOut(console);

        Assert.Equal(new[] { "YouAppi: getInstance", "YouAppi: init token", "YouAppi: rewarded video loaded",
            "YouAppi: rewarded video shown", "YouAppi: init token inter video", "YouAppi: interstitial loaded",
            "YouAppi: interstitial shown" }, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void AolCacheInterstitialStartsNoLoadWhileOneLoadsOrIsReady()
    {
        AOLProvider aol = NewAol("site");
        int cached = 0;
        aol.InterstitialCachedSuccessfulEvent += tag => cached++;

        // Trace: the first call starts a load and the second, in the same frame, is expected to
        // start nothing. After Frames(2) the interstitial is ready, and the third call also adds
        // nothing, so cached ends at 1.
        aol.CacheInterstitial("menu");
        aol.CacheInterstitial("menu");
        Frames(2);
        aol.CacheInterstitial("menu");
        Frames(2);

        Assert.Equal(1, cached);
    }

    [Fact]
    public void AolEachVideoEndsInOneRewardAndStartsNothingWhileShowing()
    {
        AOLProvider aol = NewAol("site");
        List<string> seen = Record(aol);
        // Each pass caches, shows, then asks to cache again while the video is showing. That call
        // is expected to add nothing, so the list is exactly two copies of one video's events.
        for (int video = 0; video < 2; video++)
        {
            aol.CacheVideo("coins");
            Frames(1);
            aol.ShowVideoForCoin("coins");
            aol.CacheVideo("coins");
            Frames(3);
        }

        string[] oneVideo = { "video cached AOL", "background", "video shown AOL", "reward 1" };
        Assert.Equal(oneVideo.Concat(oneVideo), seen);
    }

    [Fact]
    public void FailedLoadsAreReported()
    {
        // An empty site id makes both AOL loads fail.
        AOLProvider aol = NewAol("");
        List<string> aolSeen = Record(aol);
        aol.InterstitialCachedFailEvent += tag => aolSeen.Add("inter failed " + tag);
        aol.CacheInterstitial("menu");
        aol.CacheVideo("coins");
        // The SDK is configured once for the app: a second provider's zone replaces the first's.
        AdColonyProvider adColony = NewAdColony("zone");
        NewAdColony("other zone");
        // Record is attached to the first AdColony provider only after the second one has replaced
        // its zone, so only the later cache attempt is seen.
        List<string> adColonySeen = Record(adColony);
        adColony.CacheVideo("coins");
        Frames(1);

        Assert.Equal(new[] { "inter failed AOL", "video failed AOL" }, aolSeen);
        Assert.Equal(new[] { "video failed AC" }, adColonySeen);
    }

    [Fact]
    public void AdColonyShowWithNothingCachedFailsAtTheEndOfTheFrame()
    {
        AdColonyProvider adColony = NewAdColony("zone");
        List<string> seen = Record(adColony);
        adColony.TouchesEnableEvent += () => seen.Add("touches on");

        adColony.ShowVideoForCoin("coins");
        // Nothing is raised during the call itself; the failure and the re-enabled touches come
        // with the next frame.
        Assert.Empty(seen);
        Frames(1);

        Assert.Equal(new[] { "video show failed", "touches on" }, seen);
    }

    [Theory]
    [InlineData(1920, 1080, 400f, "_landscape_phone")]
    [InlineData(1000, 1000, 100f, "_portrait_tablet")] // square counts as portrait
    public void AolPlacementIdsFollowOrientationAndScreenSize(int width, int height, float dpi, string suffix)
    {
        int oldWidth = Screen.width;
        int oldHeight = Screen.height;
        float oldDpi = Screen.dpi;
        // Worked cases: 1920x1080 at 400 dpi is wider than tall and about 5.5 inches on the
        // diagonal (2203 pixels / 400). 1000x1000 at 100 dpi is about 14.1 inches (1414 / 100).
        Screen.SetResolution(width, height, true);
        Screen.dpi = dpi;
        AOLProvider aol = NewAol("site");
        // Restored before the asserts, so these rely on the ids being fixed when NewAol
        // initializes the provider.
        Screen.SetResolution(oldWidth, oldHeight, true);
        Screen.dpi = oldDpi;

        Assert.Equal("game_inter" + suffix, aol.interstitialId);
        Assert.Equal("game_video" + suffix, aol.videoId);
        Assert.Equal("game_banner", aol.bannerId);
    }
}
