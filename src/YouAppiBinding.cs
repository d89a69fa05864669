using UnityEngine;
using UnityEngine.Advertisements;

public class YouAppiBinding : MonoBehaviour {

    static readonly JavaWrapper javaWrapper = new JavaWrapper()
    {
        ClassName = "com.aidem.youappi.YouAppiWrapper",
        InstanceGetter = "getInstance",
    };

    public YouAppiBinding()
    {
    }

    // To support running in the editor without breaking
#if !UNITY_EDITOR

    static void _youAppiInitialize(string token)
    {
        javaWrapper.GetInstance().Call("init", token);
    }
    static void _youAppiInitializeWithIds(string token, string interstitialId, string videoId)
    {
        javaWrapper.GetInstance().Call("init", token, interstitialId, videoId);
    }

    static void _youAppiLoadVideo()
    {
        javaWrapper.GetInstance().Call("loadRewardedVideo");
    }

    static void _youAppiShowVideo()
    {
        javaWrapper.GetInstance().Call("showRewardedVideo");
    }
    static void _youAppiLoadInterstitial()
    {
        javaWrapper.GetInstance().Call("loadInterstitial");
    }
    static void _youAppiShowInterstitial()
    {
        javaWrapper.GetInstance().Call("showInterstitial");
    }

#else

    static void _youAppiInitialize(string token) {}
    static void _youAppiInitializeWithIds(string token, string interstitialId, string rewardedVideoId) {}
    static void _youAppiLoadVideo() {}
    static void _youAppiShowVideo() {}
    static void _youAppiLoadInterstitial() {}
    static void _youAppiShowInterstitial() {}
#endif

    public static void Initialize(string token)
    {
        _youAppiInitialize(token);
    }

    public static void Initialize(string token, string interstitialId, string videoId)
    {
        _youAppiInitializeWithIds(token, interstitialId, videoId);
    }

    public static void LoadVideo()
    {
        _youAppiLoadVideo();
    }

    public static void ShowVideo()
    {
        _youAppiShowVideo();
    }

    public static void LoadInterstitial()
    {
        _youAppiLoadInterstitial();
    }

    public static void ShowInterstitial()
    {
        _youAppiShowInterstitial();
    }
}
