// Stand-in for the car physics package's sound controller.
using UnityEngine;

public class SoundController : MonoBehaviour
{
    /// <summary>Stops the car's sounds: every AudioSource on its object.</summary>
    public void Finish()
    {
        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            source.Stop();
        }
    }
}
