using System;

/// <summary>
/// Each press hands its brightness to the flares, which switch between it and automatic.
/// </summary>
public class SwitchLensFlaresButton : ButtonCommand
{
    public static SwitchLensFlaresButton Instance;

    public float brightness;

    public event Action<float> SwitchFlares;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Instance == this)
        {
            Instance = null;
        }
    }

    protected override void HandlePressed(Button button)
    {
        if (SwitchFlares != null)
        {
            SwitchFlares(brightness);
        }
    }
}
