/*
 * Each test resets both singletons and the plugin manager, sets the device memory and calls Init
 * with an event counter attached. Remote parameters handed to PluginManager are what let
 * initialization finish, either during Init or later. The checks read the quality saved under
 * "QualitySelected", the performance class and the manager's thresholds, which come from remote
 * values or from standard ones.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AndroidTools;
using Performance;
using UnityEngine;
using Xunit;

public class QualityTests : SceneTest
{
    /// <summary>
    /// Counts IsInitializedEvent firings; xUnit builds a new test class instance for each test, so
    /// the count starts at zero each time.
    /// </summary>
    private int initializedEvents;

    public QualityTests()
    {
        // Both singletons live for the process and Init never clears the manager's flags for its
        // two parts, so each test starts from new ones, and from a service not yet ready.
        Forget(typeof(AndroidQualityChangeManager));
        Forget(typeof(DevicePerformance));
        PluginManager.Clear();
    }

    private static void Forget(Type singleton)
    {
        // Clearing the private static field makes the next Instance access build a new object; if
        // the field is absent, GetField returns null and the call throws.
        singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    private AndroidQualityChangeManager Init(int memoryMB)
    {
        // Memory is set before Instance and Init run, and the handler is attached before Init, so
        // a firing inside Init is counted.
        SystemInfo.systemMemorySize = memoryMB;
        AndroidQualityChangeManager manager = AndroidQualityChangeManager.Instance;
        manager.IsInitializedEvent += () => initializedEvents++;
        manager.Init();
        return manager;
    }

    private static void Ready(string name = "", string value = "")
    {
        PluginManager.SetRemoteParameters(new Dictionary<string, string> { { name, value } });
    }

    private static int SavedQuality()
    {
        // -1 means nothing was saved, which keeps it apart from a saved quality of 0.
        return PlayerPrefs.GetInt("QualitySelected", -1);
    }

    [Fact]
    public void InitWaitsPicksQualityAppliesParametersAndSavesClassChanges()
    {
        AndroidQualityChangeManager manager = Init(1000);
        // No remote parameters have arrived yet, so Init has not finished and the event has not
        // fired.
        Assert.Equal(0, initializedEvents);

        Ready("MIN_FPS_TO_CHANGE_QUALITY", "40");

        Assert.Equal(1, initializedEvents);
        // 1000 MB counts as a slow device and gives quality 0.
        Assert.Equal(0, SavedQuality());
        Assert.Equal(40f, manager.minFPSToChangeQuality);
        DevicePerformance.Instance.SetPerformanceClass(DevicePerformanceClass.Fast);
        // Changing the class to Fast afterwards saves 4, which is (int)Fast.
        Assert.Equal(4, SavedQuality());
    }

    [Theory]
    [InlineData(2000, -1, DevicePerformanceClass.Fast)]
    [InlineData(1000, 3, DevicePerformanceClass.Medium)]
    public void SavedQualityWinsElseSlowDeviceGetsZeroOthersFour(int memoryMB, int saved, DevicePerformanceClass expected)
    {
        // A negative saved value stands for no saved preference.
        if (saved >= 0)
        {
            PlayerPrefs.SetInt("QualitySelected", saved);
        }
        // Parameters arrive before Init here, so initialization finishes inside the Init call.
        Ready();

        Init(memoryMB);

        Assert.Equal((int)expected, SavedQuality());
        Assert.Equal(expected, DevicePerformance.Instance.PerformanceClass);
    }

    [Theory]
    [InlineData("1500", 1500, 1500f)]
    [InlineData("1.5GB", 1400, 35f)]
    public void RemoteParameterReplacesStandardValueUnlessMalformed(string value, int expected, float expectedFPS)
    {
        // One string feeds both parameters: "1500" is read as 1500 and 1500f, while "1.5GB" fails
        // both and leaves the standard 1400 and 35f.
        PluginManager.SetRemoteParameters(new Dictionary<string, string> { { "RAM_MEMORY_TO_SLOW_PERFORMANCE", value }, { "MIN_FPS_TO_CHANGE_QUALITY", value } });

        AndroidQualityChangeManager manager = Init(4000);

        Assert.Equal(expected, manager.RAM_MemoryToSlowPerformance);
        Assert.Equal(expectedFPS, manager.minFPSToChangeQuality);
        // No remote value is given for the medium threshold, so it keeps 2200.
        Assert.Equal(2200, manager.RAM_MemoryToMediumPerformance);
    }
}
