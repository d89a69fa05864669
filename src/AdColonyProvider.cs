/*
 * Serves rewarded video through the AdColony Unity SDK for a single zone. Initialize subscribes to
 * the SDK's static Ads events and configures it with app id ids[0] and zone ids[1]. CacheVideo
 * requests an ad; OnRequestInterstitial stores it in cachedVideo, which is all IsVideoAvailable
 * checks; ShowVideoForCoin raises TouchesDisableEvent and shows it. OnAdRewardGranted records the
 * reward and VideoFinished turns it into a success or a cancel, after which touches are enabled
 * again. whileVideoCache blocks duplicate requests until a fill, failure or expiry clears it.
 */
using UnityEngine;
using System.Collections;
using PM.Utils;
using AdColony;

public class AdColonyProvider : MonoBehaviour, IProvider, IVideoAds, ITouchesDisablingPossible, IVideoTracking
{
	string zoneID;
	bool useCurrency;
	/// <summary>
	/// Set by CacheVideo and cleared when a request fills, fails or expires.
	/// </summary>
	bool whileVideoCache = false;
	/// <summary>
	/// Written by the reward callback and reset after each close.
	/// </summary>
	bool videoRewarded = false;
	/// <summary>
	/// The filled ad waiting to be shown; null means nothing is ready.
	/// </summary>
	InterstitialAd cachedVideo;
	private bool isProviderEnable = true;
	private bool isVideoEnable = true;

	#region Private methods

	void OnFalseBackFromBackground() {
		if (FalseBackFromBackgroundEvent != null)
		{
			FalseBackFromBackgroundEvent();
		}
	}

	public event AdAction FalseBackFromBackgroundEvent;


	#endregion

	#region IProvider implementation
	/// <summary>
	/// Initialize the specified parent and ids.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="ids">Identifiers.</param>
	public void Initialize(Transform parent, string[] ids)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("Start Ads Initialization");

		// A null parent, as passed by Initialize(string[]), leaves the object where it is in the
		// hierarchy.
		if(parent!=null)
			transform.parent = parent;

		ConfigureEvents();

		// Only the one zone in ids[1] is registered, and CacheVideo requests that same zone.
		string[] zones = new string[1] { ids[1] };

		zoneID = ids[1];

		AppOptions options = new AppOptions ();
		options.AdOrientation = AdOrientationType.AdColonyOrientationAll;
		AdColony.Ads.Configure(ids[0], options, zones);

		if (PMLogger.DEBUG)
			PMLogger.Log("End Ads Initialization");
	}

	public void Initialize(string[] ids)
	{
		Initialize(null, ids);
	}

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

	#endregion

	void ConfigureEvents()
	{
		AdColony.Ads.OnRequestInterstitial += OnRequestInterstitial;
		AdColony.Ads.OnExpiring += AdExpired;
		AdColony.Ads.OnRequestInterstitialFailed += OnRequestInterstitialFail;
		AdColony.Ads.OnRequestInterstitialFailedWithZone += OnRequestInterstitialFailWithZone;
		AdColony.Ads.OnOpened += VideoStarted;
		AdColony.Ads.OnClosed += VideoFinished;
		AdColony.Ads.OnRewardGranted += OnAdRewardGranted;
	}

	/// <summary>
	/// Dropping an expired ad makes IsVideoAvailable false and lets CacheVideo request a fresh one.
	/// </summary>
	void AdExpired(AdColony.InterstitialAd ad)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("AdColonyProvider :: AdExpired");
		whileVideoCache = false;
		cachedVideo = null;
	}

	void OnRequestInterstitial(AdColony.InterstitialAd ad)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("AdColonyProvider :: OnRequestInterstitial");
		whileVideoCache = false;
		cachedVideo = ad;
		OnVideoCachedSuccessfulEvent("AC");
	}

	/// <summary>
	/// Clearing whileVideoCache lets the next CacheVideo call retry.
	/// </summary>
	void OnRequestInterstitialFail()
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("AdColonyProvider :: OnRequestInterstitialFail");
		whileVideoCache = false;
		OnVideoCachedFailEvent("AC");
	}

	/// <summary>
	/// Only logs; it changes no state and raises no event.
	/// </summary>
	void OnRequestInterstitialFailWithZone(string zoneId)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("AdColonyProvider :: OnRequestInterstitialFailWithZone :: " + zoneID);
	}

	/// <summary>
	/// Only records whether the SDK granted the reward; it is reported from VideoFinished.
	/// </summary>
	public void OnAdRewardGranted(string zoneId, bool success, string rewardName, int rewardAmount)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("AdColonyProvider :: OnAdRewardGranted");
		videoRewarded = success;
	}

	/// <summary>
	/// Display is reported when the ad opens, tagged "AC".
	/// </summary>
	void VideoStarted(AdColony.InterstitialAd ad)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("AdColonyProvider :: VideoStarted");
		OnVideoDisplayEvent("AC");
	}

	/// <summary>
	/// A close after a granted reward counts as a successful watch worth 1 point, any other close
	/// as canceled; either way the touches are enabled again.
	/// </summary>
	void VideoFinished(AdColony.InterstitialAd ad)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("AdColonyProvider :: VideoFinished");
		// Clearing the ad before the events ensures it is never shown twice and lets a listener's
		// CacheVideo request another.
		cachedVideo = null;
		if (videoRewarded)
			OnVideoWatchedWithSuccess(1);
		else
			OnVideoWatchingCaneceled();
		// Reset after reporting so the next show starts out unrewarded.
		videoRewarded = false;
	}


	#region IVideoAds implementation

	public event AdActionInt VideoWatchedWithSuccessEvent;
	public event AdAction FailWhileWathchingVideoEvent;
	public event AdAction VideoWatchingCaneceledEvent;

	/// <summary>
	/// Each outcome raises its own event and then TouchesEnableEvent, pairing with the
	/// TouchesDisableEvent raised by ShowVideoForCoin.
	/// </summary>
	void OnVideoWatchingCaneceled()
	{
		if (VideoWatchingCaneceledEvent != null)
		{
			VideoWatchingCaneceledEvent();
		}
		OnTouchesEnable();
	}

	void OnVideoWatchedWithSuccess(int points)
	{
		if (VideoWatchedWithSuccessEvent != null)
		{
			VideoWatchedWithSuccessEvent(points);
		}
		OnTouchesEnable();
	}

	void OnFailWhileWathchingVideo()
	{
		if (FailWhileWathchingVideoEvent != null)
		{
			FailWhileWathchingVideoEvent();
		}
		OnTouchesEnable();
	}

	public PMVideoAvailability Availability
	{
		get
		{
			return PMVideoAvailability.after_cache;
		}
	}

	/// <summary>
	/// True exactly when an ad from the last fill is stored and has not yet been shown or expired.
	/// </summary>
	public bool IsVideoAvailable()
	{
		return cachedVideo == null ? false : true;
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

	/// <summary>
	/// Requests only when no ad is stored and none is pending; GetVideoRequestEvent is raised with
	/// tag "AC" and the caller's variant only for a request actually sent.
	/// </summary>
	public void CacheVideo(string variant)
	{
		if (cachedVideo == null && !whileVideoCache)
		{
			whileVideoCache = true;
			AdColony.AdOptions options = new AdColony.AdOptions ();
			// The popups before and after the ad are turned off for this request.
			options.ShowPrePopup = false;
			options.ShowPostPopup = false;
			AdColony.Ads.RequestInterstitialAd(zoneID, options);
			OnGetVideoRequestEvent("AC", variant);
		}
	}

	public void ShowVideoForCoin(string variant)
	{
		if (cachedVideo != null)
		{
			OnTouchesDisable();
			OnFalseBackFromBackground();
			AdColony.Ads.ShowAd(cachedVideo);
		}
		else {
			// With nothing cached, the failure is raised at the end of the frame by a coroutine,
			// so listeners get it after this call has returned; it also raises TouchesEnableEvent.
			StartCoroutine(WaitBeforeFailVideo());
		}
	}

	IEnumerator WaitBeforeFailVideo()
	{
		yield return new WaitForEndOfFrame();
		OnFailWhileWathchingVideo();
	}

	#endregion

	#region ITouchesDisablingPossible implementation

	public event AdAction TouchesEnableEvent;
	public event AdAction TouchesDisableEvent;

	void OnTouchesEnable()
	{
		if (TouchesEnableEvent != null)
		{
			TouchesEnableEvent();
		}
	}

	void OnTouchesDisable()
	{
		if (TouchesDisableEvent != null)
		{
			TouchesDisableEvent();
		}
	}

	#endregion

	#region IVideoTracking implementation

	public event AdActionString VideoCachedSuccessfulEvent;
	public event AdActionString VideoCachedFailEvent;
	public event AdActionString VideoClickEvent;
	public event AdActionString VideoDisplayEvent;
	public event AdActionDoubleString GetVideoRequestEvent;

	/// <summary>
	/// Each reporting helper logs when debugging and raises its event only if it has listeners;
	/// being protected virtual, a subclass can change what is reported.
	/// </summary>
	protected virtual void OnGetVideoRequestEvent(string providerTag, string variant)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("-----> Reporting OnGetVideoRequestEvent for: " + providerTag);
		if (GetVideoRequestEvent != null)
		{
			GetVideoRequestEvent(providerTag, variant);
		}
	}

	protected virtual void OnVideoCachedSuccessfulEvent(string providerTag)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("-----> Reporting OnVideoCachedSuccessfulEvent for: " + providerTag);
		if (VideoCachedSuccessfulEvent != null)
		{
			VideoCachedSuccessfulEvent(providerTag);
		}
	}

	protected virtual void OnVideoCachedFailEvent(string providerTag)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("-----> Reporting OnVideoCachedFailEvent for: " + providerTag);
		if (VideoCachedFailEvent != null)
		{
			VideoCachedFailEvent(providerTag);
		}
	}

	protected virtual void OnVideoClickEvent(string providerTag)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("-----> Reporting OnVideoClickEvent for: " + providerTag);
		if (VideoClickEvent != null)
		{
			VideoClickEvent(providerTag);
		}
	}

	protected virtual void OnVideoDisplayEvent(string providerTag)
	{
		if (PMLogger.DEBUG)
			PMLogger.Log("-----> Reporting OnVideoDisplayEvent for: " + providerTag);
		if (VideoDisplayEvent != null)
		{
			VideoDisplayEvent(providerTag);
		}
	}

	#endregion
}
