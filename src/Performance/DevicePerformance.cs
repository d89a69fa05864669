/*
 * Built once, on the first read of Instance, when the constructor sets the class from system
 * memory and marks itself initialized; AndroidQualityChangeManager.Instance must already exist at
 * that moment. After that, the class changes only through SetPerformanceClass, which raises
 * PerformanceClassChanged only when the new class differs. ClassSlowerEqual compares against
 * whatever class is current.
 */
using System;
using AndroidTools;
using UnityEngine;

namespace Performance
{
    /// <summary>
    /// Classifies the device by its memory against AndroidQualityChangeManager's thresholds when created.
    /// </summary>
    public class DevicePerformance
    {
        private static DevicePerformance instance;

        public static DevicePerformance Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DevicePerformance();
                }
                return instance;
            }
        }

        public event Action PerformanceInitialized;

        public event Action PerformanceClassChanged;

        public bool IsInitialized { get; private set; }

        public DevicePerformanceClass PerformanceClass { get; private set; }

        private DevicePerformance()
        {
            int memory = SystemInfo.systemMemorySize;
            // Strict less-than tests: with thresholds 1024 and 2048, a memory of 1500 gives Medium
            // and exactly 2048 gives Fast.
            if (memory < AndroidQualityChangeManager.Instance.RAM_MemoryToSlowPerformance)
            {
                PerformanceClass = DevicePerformanceClass.Slow;
            }
            else if (memory < AndroidQualityChangeManager.Instance.RAM_MemoryToMediumPerformance)
            {
                PerformanceClass = DevicePerformanceClass.Medium;
            }
            else
            {
                PerformanceClass = DevicePerformanceClass.Fast;
            }
            IsInitialized = true;
            if (PerformanceInitialized != null)
            {
                PerformanceInitialized();
            }
        }

        public void SetPerformanceClass(DevicePerformanceClass performanceClass)
        {
            if (performanceClass == PerformanceClass)
            {
                return;
            }
            PerformanceClass = performanceClass;
            if (PerformanceClassChanged != null)
            {
                PerformanceClassChanged();
            }
        }

        public bool ClassSlowerEqual(DevicePerformanceClass performanceClass)
        {
            // Uses the enum numbers Slow 0, Medium 3, Fast 4: while the class is Medium, asking
            // about Medium or Fast gives true and asking about Slow gives false.
            return PerformanceClass <= performanceClass;
        }
    }
}
