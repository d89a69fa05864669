/*
 * Lazily created singleton that picks a quality level for the device, stores it and applies it
 * once two separate readiness signals have both arrived. Init loads built-in thresholds, then
 * handles device performance detection and the plugin manager's remote parameters, running each
 * path at once if its source is already ready and subscribing to its event otherwise. Each path
 * sets its own flag and calls PartInitialized, and only the second one to finish reaches
 * InitializeDone. InitializeDone pushes the stored quality into DevicePerformance, tracks later
 * class changes and raises IsInitializedEvent. The quality choice and the FPS-check and button
 * states are kept in PlayerPrefs, so they survive restarts.
 */
using System;
using UnityEngine;


namespace AndroidTools
{

    public class AndroidQualityChangeManager
    {

        /// <summary>
        /// Backing field for Instance; it is assigned only in the getter, the first time Instance
        /// is read.
        /// </summary>
        private static AndroidQualityChangeManager instance;
        public float minFPSToMediumQuality { get; private set; }
        public float minFPSToChangeQuality { get; private set; }
        public float minFPSInMenuToSlowQuality { get; private set; }
        public float minFPSInMenuToMediumQuality { get; private set; }

        public int mediumQualityName { get; private set; }
        public int slowQualityName { get; private set; }

        public int maxPerformanceLevel { get; private set; }
        /// <summary>
        /// Filled from the FORCE_FPS_MEASURE remote parameter; when true, RunFPSMesurement returns
        /// true whatever the first-run state is.
        /// </summary>
        private bool forceFPSMeasure;
        public bool doFPSMesurement { get; private set; }

        public int RAM_MemoryToSlowPerformance { get; private set; }

        public int RAM_MemoryToMediumPerformance { get; private set; }

        public bool isInitialized { get; private set; }

        /// <summary>
        /// PlayerPrefs keys; renaming any of them leaves values stored under the old key unread.
        /// </summary>
        private string stringFirstRunFPSCheck = "FirstRunFPSCheck";
        private string lowQualityButtonState = "LowQualityButtonState";

        private string QualitySelected = "QualitySelected";



        public static AndroidQualityChangeManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AndroidQualityChangeManager();
                }
                return instance;
            }
        }

        private bool initializationPluginManager;
        private bool initializationDevicePerformance;

        /// <summary>
        /// Quality index mirrored in PlayerPrefs under QualitySelected; it is cast to
        /// DevicePerformanceClass when applied.
        /// </summary>
        private int currentQuality;

        /// <summary>
        /// Clears isInitialized and restores defaults before wiring both readiness paths; if both
        /// sources are already ready, initialization completes and IsInitializedEvent fires before
        /// Init returns.
        /// </summary>
        public void Init()
        {
            isInitialized = false;
            SetupStandardValues();
            if (Performance.DevicePerformance.Instance.IsInitialized)
            {
                DevicePerformanceInitialized();
            }
            else
            {
                Performance.DevicePerformance.Instance.PerformanceInitialized += DevicePerformanceInitialized;
            }

            if (PluginManager.IsPluginManagerReady)
            {
                UpdateParameters();
            }
            else
            {
                PluginManager.PluginManagerIsReadyEvent += UpdateParameters;
            }
          
        }

        private void SetupStandardValues()
        {
            minFPSToChangeQuality = 35;
            mediumQualityName = 3;
            slowQualityName = 0;
            doFPSMesurement = false;
            minFPSInMenuToSlowQuality = 30;
            minFPSInMenuToMediumQuality = 45;
            RAM_MemoryToSlowPerformance = 1400;
            RAM_MemoryToMediumPerformance = 2200;
            
        }

        /// <summary>
        /// Each numeric read falls back to its current value, so a missing or unparsable remote
        /// value keeps the default from SetupStandardValues; forceFPSMeasure instead becomes false
        /// unless the parameter reads TRUE.
        /// </summary>
        internal void UpdateParameters()
        {
            minFPSToChangeQuality = ReadFloatParameter("MIN_FPS_TO_CHANGE_QUALITY", minFPSToChangeQuality);
            RAM_MemoryToSlowPerformance = ReadIntParameter("RAM_MEMORY_TO_SLOW_PERFORMANCE", RAM_MemoryToSlowPerformance);
            RAM_MemoryToMediumPerformance = ReadIntParameter("RAM_MEMORY_TO_MEDIUM_PERFORMANCE", RAM_MemoryToMediumPerformance);
            ReadBoolParameter("FORCE_FPS_MEASURE", out forceFPSMeasure);

            initializationPluginManager = true;
 
            PartInitialized();
        }

        private void PartInitialized()
        {
            // Recomputed on each call, so the first source to finish leaves this false and the
            // second one completes initialization.
            isInitialized = initializationPluginManager && initializationDevicePerformance;

            if(isInitialized)
            {
                InitializeDone();
            }
        }

        private void InitializeDone()
        {
            
            // The class is changed only when the stored quality differs from it; the handler is
            // attached after SetPerformanceClass, so a change raised during that call does not
            // reach it.
            if (currentQuality != (int)Performance.DevicePerformance.Instance.PerformanceClass)
            {
                Performance.DevicePerformance.Instance.SetPerformanceClass((Performance.DevicePerformanceClass)currentQuality);
            }
            Performance.DevicePerformance.Instance.PerformanceClassChanged += PerformanceClassChangedHandler;
            OnInit();
        }

        /// <summary>
        /// Subclasses that override this must keep raising IsInitializedEvent, or subscribers are
        /// never told initialization finished.
        /// </summary>
        public virtual void OnInit()
        {
            if (IsInitializedEvent != null)
            {
                IsInitializedEvent();
            }

        }

        public event System.Action IsInitializedEvent;


        /// <summary>
        /// Removes itself first, so a repeated PerformanceInitialized does not run it again. With
        /// nothing stored (-1), it picks 0 when the device class is Slow or slower and 4 otherwise,
        /// then stores that, so detection only decides the first run.
        /// </summary>
        private void DevicePerformanceInitialized()
        {
            Performance.DevicePerformance.Instance.PerformanceInitialized -= DevicePerformanceInitialized;
            currentQuality = PlayerPrefs.GetInt(QualitySelected, -1);
            if (currentQuality == -1)
            {
                if (Performance.DevicePerformance.Instance.ClassSlowerEqual(Performance.DevicePerformanceClass.Slow))
                {
                    currentQuality = 0;
                }
                else
                {
                    currentQuality = 4;
                }
                PlayerPrefs.SetInt(QualitySelected, currentQuality);
            }
            
            initializationDevicePerformance = true;
            PartInitialized();
        }

        private void PerformanceClassChangedHandler()
        {
            currentQuality = (int)Performance.DevicePerformance.Instance.PerformanceClass;

            PlayerPrefs.SetInt(QualitySelected, currentQuality);
        }


        private float ReadFloatParameter(string parameterName, float startValue)
        {
            var returnValue = startValue;
            // Example: "40" gives 40; an empty value skips parsing and keeps startValue; "abc"
            // fails TryParse, which sets returnValue to 0, so the ternary puts startValue back.
            if (PluginManager.GetRemoteParameter(parameterName) != string.Empty)
                returnValue = float.TryParse(PluginManager.GetRemoteParameter(parameterName), out returnValue) ? returnValue : startValue;

            return returnValue;
        }

        private int ReadIntParameter(string parameterName, int startValue)
        {
            var returnValue = startValue;
            // Same fallback rules as ReadFloatParameter, but for whole numbers: "1400" parses,
            // "1400.5" fails and keeps startValue.
            if (PluginManager.GetRemoteParameter(parameterName) != string.Empty)
                returnValue = int.TryParse(PluginManager.GetRemoteParameter(parameterName), out returnValue) ? returnValue : startValue;

            return returnValue;
        }


        private void ReadBoolParameter(string parameterName, out bool valueToChange)
        {
            // The match ignores case: "true" and "True" both give true, and anything else,
            // including an empty value, gives false.
            valueToChange = PluginManager.GetRemoteParameter(parameterName).ToUpper() == "TRUE" ? true : false;
        }

        #region FPSCheck

        /// <summary>
        /// True while measurement is enabled locally or forced remotely; otherwise true only while
        /// the stored first-run state is FirstRun.
        /// </summary>
        internal bool RunFPSMesurement()
        {
            if (doFPSMesurement || forceFPSMeasure)
            {
                return true;
            }

            if (GetFirstRunState() == FirstRunState.FirstRun)
            {
                return true;
            }

            return false;
        }

        internal FirstRunState GetFirstRunState()
        {
            // With no stored key this gives the FirstRunState member whose value is 0.
            return (FirstRunState)PlayerPrefs.GetInt(stringFirstRunFPSCheck, 0);
        }

        internal void ChangeFirstRunState(FirstRunState state)
        {
            PlayerPrefs.SetInt(stringFirstRunFPSCheck, (int)state);
        }

        internal void ChangeLowQualityButtonState(ButtonQualityState state)
        {
            PlayerPrefs.SetInt(lowQualityButtonState, (int)state);
        }

        internal ButtonQualityState GetLowQualityButtonState()
        {
            // Returns -1, cast to ButtonQualityState, when nothing has been stored yet.
            return (ButtonQualityState)PlayerPrefs.GetInt(lowQualityButtonState, -1);
        }
        #endregion


    }

}
