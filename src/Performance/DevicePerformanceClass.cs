namespace Performance
{
    /// <summary>
    /// The values are the quality numbers AndroidQualityChangeManager saves.
    /// </summary>
    public enum DevicePerformanceClass
    {
        Slow = 0,
        Medium = 3,
        Fast = 4
    }
}
