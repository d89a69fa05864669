/*
 * Exposes the live recorder through the static Instance, which is cleared on destroy only if it
 * still holds this one. State defaults to Recording.
 */
using UnityEngine;

public class GameStateRecorder : MonoBehaviour
{
    public enum RecorderState { Recording }

    public static GameStateRecorder Instance;

    public RecorderState State { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
