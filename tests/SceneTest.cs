using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, time at zero and no saved preferences.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineLoop.Clear();
        PlayerPrefs.DeleteAll();
    }

    protected static void Frames(int count, float deltaTime = 1f / 60f)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Frame(deltaTime);
        }
    }
}
