/*
 * Lazily looks up and caches the current Unity Android activity and an object returned by a static
 * method on a named Java class.
 */
using UnityEngine;

public class JavaWrapper
{
    public string ClassName;
    public string InstanceGetter;
    AndroidJavaObject context;
    AndroidJavaObject instance;
	
	public JavaWrapper() {}

    public AndroidJavaObject GetContext()
    {
        if (context == null)
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return context;
    }

    public AndroidJavaObject GetInstance()
    {
        // Set ClassName and InstanceGetter before the first call, because once instance is cached
        // later changes to them are ignored.
        if (instance == null)
        {
            var thisClass = new AndroidJavaClass(ClassName);
            instance = thisClass.CallStatic<AndroidJavaObject>(InstanceGetter);
        }
        return instance;
    }
}
