// Stand-in for the Unity player's Java class on Android (com.unity3d.player.UnityPlayer), reached
// through AndroidJavaClass.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>
        /// The running Android activity; nothing here looks inside it.
        /// </summary>
        public static readonly object currentActivity = new object();
    }
}
