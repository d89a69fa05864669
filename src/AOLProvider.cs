/*
 * Adapts the AOL native binding, PMAolBinding, to the program's provider interfaces for
 * interstitials, banners and rewarded video. Initialize must run first: it creates a child
 * AOLManager object, builds the placement ids, initializes the binding and subscribes handlers to
 * the manager's callbacks, which OnDestroy removes again. Each handler turns a manager callback
 * into one of this provider's events, tagged "AOL" where the event takes a string. The flags
 * loadInProgres, whileCachingvideo and whileShowingVideo are set when a request goes to the
 * binding and cleared by the matching callback, so repeated calls in between send nothing.
 */
using PM.Utils;
using UnityEngine;

public class AOLProvider : MonoBehaviour, IProvider, IAdsProvider, ICachedInterstitial, IBannerProvider, IInterstitialTracking, IVideoAds, IVideoTracking
{
	/// <summary>
	/// Set when an interstitial load is sent and cleared by either interstitial load callback.
	/// </summary>
	bool loadInProgres = false;
	/// <summary>
	/// Set once ShowVideo is called and cleared by the end or show-failure callback; while set, no
	/// other video is cached or shown.
	/// </summary>
	bool whileShowingVideo = false;
	/// <summary>
	/// Set when LoadVideo is sent and cleared by the video load callbacks.
	/// </summary>
	bool whileCachingvideo = false;
	public string bannerId;
	public string interstitialId;
	public string videoId;
	public string siteId;

	AOLManager manager;
	private bool isBannerVisible = false;
	private bool isVideoAvailable = false;
	private bool isProviderEnable = true;
	private bool isBannerEnable = true;
	private bool isVideoEnable = true;

	public bool IsProviderEnable
	{
		get
		{
			return isProviderEnable;
		}

		set
		{
			isProviderEnable = value;
		}
	}

	public event AdAction FalseBackFromBackgroundEvent;

	/// <summary>
	/// Expects ids[0] to be the site id and ids[1] the base placement name; no further entries are
	/// read.
	/// </summary>
	public void Initialize(Transform parent, string[] ids)
	{
		GameObject o = new GameObject("AOLManager");
		manager = o.AddComponent<AOLManager>();
		o.transform.parent = parent;
		gameObject.transform.parent = parent;

		bannerId = ids[1] + "_banner";
		siteId = ids[0];
		interstitialId = ids[1] + "_inter";
		videoId = ids[1] + "_video";
		// Orientation is read once here; a square screen counts as portrait, and a later rotation
		// does not change the ids.
		if (Screen.width > Screen.height)
		{
			interstitialId += "_landscape";
			videoId += "_landscape";
		}
		else
		{
			interstitialId += "_portrait";
			videoId += "_portrait";
		}
		if (PM.Utils.PMNativeUtils.IsTablet())
		{
			interstitialId += "_tablet";
			videoId += "_tablet";
		}
		else {
			interstitialId += "_phone";
			videoId += "_phone";
		}
		// Runs after all suffixes are added, so the binding receives the complete placement names.
		PMAolBinding.Initialize(ids[0], interstitialId, bannerId, videoId);
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : init");
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : inter id: " + interstitialId);
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : video id: " + videoId);

		// OnDestroy removes exactly this set of handlers, so any handler added here needs a
		// matching removal there.
		manager.AOLInterstitialLoadSuccesEvent += InterstitialCachedSuccessfulHandler;
		manager.AOLInterstitialLoadFailEvent += InterstitialCachedFailHandler;
		manager.AOLInterstitialAdDidDisplayEvent += InterstitialDisplayHandler;
		manager.AOLInterstitialShowDidFailWithError += OnAdFail;
		manager.AOLInterstitialAdTappedEvent += InterstitialClickedHandler;
		manager.AOLInterstitiaEndEvent += OnEndOfAd;

		manager.AOLVideoLoadSuccesEvent += VideoCachedSuccessfulHandler;
		manager.AOLVideoLoadFailEvent += VideoCachedFailHandler;
		manager.AOLVideoAdDidDisplayEvent += VideoDisplayHandler;
		manager.AOLVideoShowDidFailWithError += OnFailWhileWatchingVideo;
		manager.AOLVideoAdTappedEvent += VideoClickHandler;
		manager.AOLVideoEndEvent += OnEndOfVideo;

		manager.AOLBannerClosedEvent += BannerClosedHandler;
		manager.AOLBannerFailEvent += BannerFailHandler;
		manager.AOLBannerSuccesEvent += BannerSuccesHandler;
		manager.AOLBannerTapped += BannerTapped;
	}

	void OnDestroy()
	{
		manager.AOLInterstitialLoadSuccesEvent -= InterstitialCachedSuccessfulHandler;
		manager.AOLInterstitialLoadFailEvent -= InterstitialCachedFailHandler;
		manager.AOLInterstitialAdDidDisplayEvent -= InterstitialDisplayHandler;
		manager.AOLInterstitialShowDidFailWithError -= OnAdFail;
		manager.AOLInterstitialAdTappedEvent -= InterstitialClickedHandler;
		manager.AOLInterstitiaEndEvent -= OnEndOfAd;

		manager.AOLVideoLoadSuccesEvent -= VideoCachedSuccessfulHandler;
		manager.AOLVideoLoadFailEvent -= VideoCachedFailHandler;
		manager.AOLVideoAdDidDisplayEvent -= VideoDisplayHandler;
		manager.AOLVideoShowDidFailWithError -= OnFailWhileWatchingVideo;
		manager.AOLVideoAdTappedEvent -= VideoClickHandler;
		manager.AOLVideoEndEvent -= OnEndOfVideo;

		manager.AOLBannerClosedEvent -= BannerClosedHandler;
		manager.AOLBannerFailEvent -= BannerFailHandler;
		manager.AOLBannerSuccesEvent -= BannerSuccesHandler;
		manager.AOLBannerTapped -= BannerTapped;
	}

	#region IInterstitialAd implementation

	public event AdActionDoubleString GetInterstitialRequestEvent;
	public event AdActionString InterstitialCachedSuccessfulEvent;
	public event AdActionString InterstitialCachedFailEvent;
	public event AdActionString InterstitialClickedEvent;
	public event AdActionString InterstitialDisplayEvent;

	void InterstitialCachedSuccessfulHandler()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : succes handler");
		// Clearing the flag on success or failure lets the next CacheInterstitial call send a new
		// load.
		loadInProgres = false;
		if (InterstitialCachedSuccessfulEvent != null)
		{
			InterstitialCachedSuccessfulEvent("AOL");
		}
	}

	void InterstitialCachedFailHandler()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : fail handler");
		loadInProgres = false;
		if (InterstitialCachedFailEvent != null)
		{
			InterstitialCachedFailEvent("AOL");
		}
	}

	void InterstitialClickedHandler()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : click handler");
		if (InterstitialClickedEvent != null)
		{
			InterstitialClickedEvent("AOL");
		}
	}

	void InterstitialDisplayHandler()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : display handler");
		if (InterstitialDisplayEvent != null)
		{
			InterstitialDisplayEvent("AOL");
		}
	}

	public event AdAction AdFailEvent;
	public event AdAction EndOfAdEvent;
	public event AdAction EndOfMoreGamesEvent;

	/// <summary>
	/// Raises EndOfAdEvent without changing any state; the interstitial load flag is handled only
	/// by the load callbacks.
	/// </summary>
	void OnEndOfAd()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : end of ad");
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : is ad loaded set to false");
		if (EndOfAdEvent != null)
		{
			EndOfAdEvent();
		}
	}

	void OnAdFail()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : on ad fail");
		if (AdFailEvent != null)
		{
			AdFailEvent();
		}
	}

	void OnEndOfMoreGames()
	{
		if (EndOfMoreGamesEvent != null)
		{
			EndOfMoreGamesEvent();
		}
	}

	#endregion

	#region IAdsProvider implementation

	/// <summary>
	/// Raises FalseBackFromBackgroundEvent before asking the binding to show, and returns true
	/// whether or not an interstitial is ready.
	/// </summary>
	public bool ShowAd(string variant)
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : show ad");
		if (FalseBackFromBackgroundEvent != null)
		{
			FalseBackFromBackgroundEvent();
		}
		PMAolBinding.ShowInterstitial();
		return true;
	}

	/// <summary>
	/// No more-games screen is offered by this provider, so callers always get false.
	/// </summary>
	public bool ShowMoreGames(string variant)
	{
		return false;
	}

	public bool IsAdShowed
	{
		get
		{
			return false;
		}
	}

	#endregion

	#region ICachedInterstitial implementation

	/// <summary>
	/// Sends a load only when the binding has no ready interstitial and no load is pending; until a
	/// load callback clears loadInProgres, further calls do nothing.
	/// </summary>
	public void CacheInterstitial(string variant)
	{
		if (!PMAolBinding.IsInterstitialReady() && !loadInProgres)
		{
			if (PM.Utils.PMLogger.DEBUG)
				PM.Utils.PMLogger.Log("AOLProvider : cache interstitial");
			PMAolBinding.LoadInterstitial();
			loadInProgres = true;
		}
	}

	/// <summary>
	/// Readiness is asked of the binding on each call rather than tracked in this class.
	/// </summary>
	public bool IsInterstitialCached()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : is interstitial cached : " + PMAolBinding.IsInterstitialReady());
		return PMAolBinding.IsInterstitialReady();
	}

	#endregion

	#region IBannerAds implementation

	public event AdActionString ClickOnBannerEvent;
	public event AdAction BannerHideEvent;
	public event AdAction BannerIsNotShownEvent;

	public bool IsBannerShowed
	{
		get
		{
			return isBannerVisible;
		}
	}

	public bool IsBannerEnable
	{
		get
		{
			return isBannerEnable;
		}

		set
		{
			isBannerEnable = value;
		}
	}

	/// <summary>
	/// The position argument is not used, and true is returned without waiting for any banner
	/// callback.
	/// </summary>
	public bool ShowBanner(BannerPosition bannerPosition)
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : show banner");
		PMAolBinding.ShowBanner();
		return true;
	}

	public bool HideBanner()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : hide banner");
		PMAolBinding.HideBanner();
		return true;
	}

	private void BannerSuccesHandler()
	{
	}

	/// <summary>
	/// Banner failure and close are forwarded without arguments; a tap is forwarded tagged "AOL".
	/// </summary>
	private void BannerFailHandler()
	{
		if (BannerIsNotShownEvent != null)
		{
			BannerIsNotShownEvent();
		}
	}

	private void BannerClosedHandler()
	{
		if (BannerHideEvent != null)
		{
			BannerHideEvent();
		}
	}

	private void BannerTapped()
	{
		if (ClickOnBannerEvent != null)
		{
			ClickOnBannerEvent("AOL");
		}
	}
	#endregion

	#region IVideoAds implementation

	/// <summary>
	/// after_cache tells callers that a video must be cached before it can be shown.
	/// </summary>
	public PMVideoAvailability Availability
	{
		get
		{
			return PMVideoAvailability.after_cache;
		}
	}

	public bool IsVideoAvailable()
	{
		return PMAolBinding.IsVideoReady();
	}

	public bool IsVideoEnable
	{
		get
		{
			return isVideoEnable;
		}
		set
		{
			isVideoEnable = value;
		}
	}

	public event AdActionInt VideoWatchedWithSuccessEvent;
	public event AdAction FailWhileWathchingVideoEvent;
	public event AdAction VideoWatchingCaneceledEvent;

	/// <summary>
	/// Reports success worth 1 only when this provider started the show and a listener is attached;
	/// inside that branch the flag is cleared first, so a repeated end callback is not reported
	/// twice.
	/// </summary>
	void OnEndOfVideo()
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : OnEndOfVideo");
		if (VideoWatchedWithSuccessEvent != null && whileShowingVideo)
		{
			whileShowingVideo = false;
			VideoWatchedWithSuccessEvent(1);
		}
	}

	/// <summary>
	/// Returns early if the binding already has a video; otherwise loads only when no video is
	/// showing or loading, so calls made during playback are ignored.
	/// </summary>
	public void CacheVideo(string variant)
	{
		if (PMAolBinding.IsVideoReady())
		{
			return;
		}
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : cache video");
		if (!whileShowingVideo && !whileCachingvideo)
		{
			whileCachingvideo = true;
			PMAolBinding.LoadVideo();
		}

	}

	/// <summary>
	/// Shows only when nothing is playing and the binding reports a ready video; otherwise the call
	/// does nothing and raises no event.
	/// </summary>
	public void ShowVideoForCoin(string variant)
	{
		if (PM.Utils.PMLogger.DEBUG)
			PM.Utils.PMLogger.Log("AOLProvider : show video :: whileShowingVideo=" + whileShowingVideo);
		if (!whileShowingVideo && PMAolBinding.IsVideoReady())
		{
			if (FalseBackFromBackgroundEvent != null)
			{
				FalseBackFromBackgroundEvent();
			}
			PMAolBinding.ShowVideo();
			whileShowingVideo = true;
		}
	}

	#endregion

	#region IVideoTracking implementation

	public event AdActionDoubleString GetVideoRequestEvent;
	public event AdActionString VideoCachedSuccessfulEvent;
	public event AdActionString VideoCachedFailEvent;
	public event AdActionString VideoClickEvent;
	public event AdActionString VideoDisplayEvent;

	void VideoCachedSuccessfulHandler()
	{
		whileCachingvideo = false;
		if (VideoCachedSuccessfulEvent != null)
		{
			VideoCachedSuccessfulEvent("AOL");
		}
	}

	/// <summary>
	/// A show failure is reported only for a video this provider started, and clears
	/// whileShowingVideo so another can be cached and shown.
	/// </summary>
	void OnFailWhileWatchingVideo()
	{
		if (whileShowingVideo)
		{
			whileShowingVideo = false;
			if (FailWhileWathchingVideoEvent != null)
			{
				FailWhileWathchingVideoEvent();
			}
		}
	}

	/// <summary>
	/// A load failure is reported only while a CacheVideo request is pending, so an unrequested
	/// failure callback raises nothing.
	/// </summary>
	void VideoCachedFailHandler()
	{
		if (whileCachingvideo)
		{
			whileCachingvideo = false;
			if (VideoCachedFailEvent != null)
			{
				VideoCachedFailEvent("AOL");
			}
		}
	}

	void VideoDisplayHandler()
	{
		if (VideoDisplayEvent != null)
		{
			VideoDisplayEvent("AOL");
		}
	}

	void VideoClickHandler()
	{
		if (VideoClickEvent != null)
		{
			VideoClickEvent("AOL");
		}
	}

	#endregion
}
