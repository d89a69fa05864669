// Stand-in for the AOL SDK's Unity manager (AOLManager): the component that receives the native
// SDK's callbacks and raises them as events. Taps and banner failures come only from a real device,
// so those events are never raised here.
using System;
using System.Reflection;
using UnityEngine;

// The events are raised by name in Update, which the compiler can't see.
#pragma warning disable CS0067
public class AOLManager : MonoBehaviour
{
    public event Action AOLInterstitialLoadSuccesEvent;
    public event Action AOLInterstitialLoadFailEvent;
    public event Action AOLInterstitialAdDidDisplayEvent;
    public event Action AOLInterstitialShowDidFailWithError;
    public event Action AOLInterstitialAdTappedEvent;
    public event Action AOLInterstitiaEndEvent;

    public event Action AOLVideoLoadSuccesEvent;
    public event Action AOLVideoLoadFailEvent;
    public event Action AOLVideoAdDidDisplayEvent;
    public event Action AOLVideoShowDidFailWithError;
    public event Action AOLVideoAdTappedEvent;
    public event Action AOLVideoEndEvent;

    public event Action AOLBannerClosedEvent;
    public event Action AOLBannerFailEvent;
    public event Action AOLBannerSuccesEvent;
    public event Action AOLBannerTapped;

    /// <summary>
    /// Delivers the callbacks the SDK made before this frame, each by the name of its event, as
    /// native code sends messages to the manager by name. Callbacks made during the delivery wait
    /// for the next frame.
    /// </summary>
    void Update()
    {
        for (int count = PMAolBinding.callbacks.Count; count > 0; count--)
        {
            Tuple<string, Action> callback = PMAolBinding.callbacks.Dequeue();
            if (callback.Item2 != null)
            {
                callback.Item2();
            }
            Action handler = (Action)typeof(AOLManager).GetField(callback.Item1, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
            if (handler != null)
            {
                handler();
            }
        }
    }
}
