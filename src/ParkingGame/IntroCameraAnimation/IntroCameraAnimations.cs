/*
 * Plays a scripted intro camera move when a level and vehicle load, and eases the camera to the
 * vehicle's Back pose when the game starts. VehicleLoaded loads the level's saved intro data and
 * places the camera at its start pose, LevelLoaded starts the intro coroutine, and GameStarted
 * finishes the intro and starts the return coroutine. Level preload, restart, free camera moves, a
 * successful crash result and position changes after load stop both animations. Coroutines are
 * started and stopped by name and tracked by running flags, and both aim at the Back outside
 * camera setting held in setting.
 */
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.VehicleSettings;
using Settings;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace ParkingGame.IntroCameraAnimation
{
    public class IntroCameraAnimations : MonoBehaviour
    {
        /// <summary>
        /// Found with FindObjectOfType on first access and cached; while none exists the search
        /// repeats on each access.
        /// </summary>
        private static IntroCameraAnimations instance;
        private bool _loadingAnimation;
        private bool _introCameraAnimationRunning;
        private bool _backToDefaultAnimationRunning;
        /// <summary>
        /// Loop condition of RestorePositionDampeningCor and guard against starting it twice.
        /// </summary>
        private bool _restorePositionDampeningCor;

        public static IntroCameraAnimations Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType(typeof(IntroCameraAnimations)) as IntroCameraAnimations;
                return instance;
            }
        }

        /// <summary>
        /// When set, the intro is skipped for a reload of the level named in lastLoadedLevel, as
        /// after a restart.
        /// </summary>
        public bool disableIntroAfterRestart;
        public float goBackPitch = 4.0f;
        public float goBackDistance = 4.0f;
        public float goBackYaw = 4.0f;
        public float goBackOffset = 4.0f;
        /// <summary>
        /// Scales the per-frame SmoothStep factor in RestorePositionDampeningCor.
        /// </summary>
        public float restorePositionDampeningSpeed = 2.0f;
        /// <summary>
        /// Start replaces this with the camera's own dampening; it is what StopAllAnimations and
        /// the restore coroutine put back.
        /// </summary>
        float camPosDampeningDef = 15;

        float dt;
        string lastLoadedLevel;
        CarCameras cam;
        IntroCameraAnimData introAnim;
        OutsideCameraSetting setting;

        /// <summary>
        /// Finished is raised when a running intro ends and also when VehicleLoaded skips the
        /// intro.
        /// </summary>
        public event Action IntroCameraAnimationFinished;
        public event Action IntroCameraAnimationStarted;

        void OnIntroCameraAnimationFinished()
        {
            if (IntroCameraAnimationFinished != null)
            {
                IntroCameraAnimationFinished();
            }
        }

        void OnIntroCameraAnimationStarted()
        {
            if (IntroCameraAnimationStarted != null)
            {
                IntroCameraAnimationStarted();
            }
        }

        void OnDestroy()
        {
            StopAllCoroutines();

            if (GameManager.Instance != null)
            {
                GameManager.Instance.GameRestart -= GameManager_Instance_GameRestart;
                GameManager.Instance.LevelLoaded -= GameManager_Instance_LevelLoaded;
                GameManager.Instance.VehicleLoaded -= GameManager_Instance_VehicleLoaded;
                GameManager.Instance.GameStarted -= GameManager_Instance_GameStarted;
                GameManager.Instance.LevelPreload -= GameManager_Instance_LevelPreload;
            }

            if (CrashHandling.Instance != null)
            {
                CrashHandling.Instance.ShouldGameEnd -= CrashHandling_Instance_ShouldGameEnd;
            }

            if (CameraSettingsManager.Instance != null)
            {
                CameraSettingsManager.Instance.CameraPositionChanged -= CameraSettingsManager_Instance_CameraPositionChanged;
            }

            if (CameraFreeMove.Instance != null)
            {
                CameraFreeMove.Instance.CameraMoved -= CameraFreeMove_Instance_CameraMoved;
            }
        }

        void Awake()
        {
            // Only LevelPreload is hooked in Awake; the other events wait for Start, after the
            // camera and crash handler are fetched, and Awake needs GameManager.Instance to exist.
            GameManager.Instance.LevelPreload += GameManager_Instance_LevelPreload;
        }

        void GameManager_Instance_LevelPreload()
        {
            StopAllAnimations();
        }

        void Start()
        {
            introAnim = new IntroCameraAnimData();
            cam = CameraSettingsManager.Instance.CarCamera;
            // Captures the configured dampening before any animation lowers it.
            camPosDampeningDef = cam.targetPositionDampening;

            CrashHandling.Instance.ShouldGameEnd += CrashHandling_Instance_ShouldGameEnd;
            GameManager.Instance.VehicleLoaded += GameManager_Instance_VehicleLoaded;
            GameManager.Instance.LevelLoaded += GameManager_Instance_LevelLoaded;
            GameManager.Instance.GameRestart += GameManager_Instance_GameRestart;
            GameManager.Instance.GameStarted += GameManager_Instance_GameStarted;
            CameraSettingsManager.Instance.CameraPositionChanged += CameraSettingsManager_Instance_CameraPositionChanged;
            CameraFreeMove.Instance.CameraMoved += CameraFreeMove_Instance_CameraMoved;
        }

        void CrashHandling_Instance_ShouldGameEnd(CrashHandling.CrashHandlingResult result)
        {
            if (result == CrashHandling.CrashHandlingResult.Success)
            {
                StopAllAnimations();
            }
        }

        void GameManager_Instance_VehicleLoaded()
        {
            // Fetches the camera if it is still missing, as when this runs before Start; Unity's
            // bool test also treats a destroyed camera as missing.
            if (!cam)
            {
                cam = CameraSettingsManager.Instance.CarCamera;
            }
            if (cam)
            {
                // Widens distance limits to 0..200 for the intro pose; FinishIntroCameraAnimation
                // later resets distanceMax from the vehicle settings.
                cam.distanceMax = 200;
                cam.distanceMin = 0;
            }

            // Target pose for both animations: the first Back outside camera setting of the
            // current vehicle, or null if it has none.
            setting = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.OutsideCameraPositions.
                                FirstOrDefault(x => x.RelativePosition == RelativeCameraPosition.Back);

            if (ShouldShowIntro && GameManager.Instance.CurrentLevelSettings != null && GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim)
            {
                LoadAnimData(GameManager.Instance.CurrentLevelSettings.LastSelectedIntroCameraAnimation);

                // LoadAnimData leaves introAnim null when the saved name is not listed, so no
                // start pose is set; _loadingAnimation prevents a second LoadAnimation while one
                // still waits for a target.
                if (!_loadingAnimation && introAnim != null)
                {
                    StartCoroutine("LoadAnimation");
                }
            }
            else
            {
                // Without an intro the camera is set to Back and placed at once, and listeners
                // still get IntroCameraAnimationFinished as if an intro had ended.
                ResetCamera();
                cam.SetInPlaceImmediately();
                OnIntroCameraAnimationFinished();
            }
        }

        void GameManager_Instance_LevelLoaded()
        {
            // Both branches record the level name for ShouldShowIntro; when the intro is skipped
            // because the name already matches, it stays unchanged anyway. Null level settings
            // record nothing.
            if (ShouldShowIntro && GameManager.Instance.CurrentLevelSettings != null && GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim)
            {
                lastLoadedLevel = GameSettings.Instance.loadedLevelSettings.LevelName;
                StartIntroCameraAnimation();
            }
            else if (GameManager.Instance.CurrentLevelSettings != null && !GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim)
            {
                lastLoadedLevel = GameSettings.Instance.loadedLevelSettings.LevelName;
            }
        }

        void GameManager_Instance_GameStarted()
        {
            // Order matters: dampening starts easing back, a running intro is finished (raising
            // Finished and resetting distanceMax), and any running return animation is stopped so
            // a fresh one starts from the current pose.
            RestorePositionDampening();
            FinishIntroCameraAnimation();
            FinishBackToDefaultAnimation();

            if (CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Front)
            {
                StartCoroutine("BackToDefaultAnimation");
            }

        }

        void CameraFreeMove_Instance_CameraMoved()
        {
            StopAllAnimations();
        }

        void CameraSettingsManager_Instance_CameraPositionChanged(RelativeCameraPosition position, CameraType type)
        {
            if (GameManager.Instance.IsLevelLoaded)
            {
                StopAllAnimations();
            }
        }

        public void StopAllAnimations()
        {
            // Dampening and offset are reset at once, before the coroutines are stopped, so no
            // partial intro offset or low dampening is left behind.
            if (cam != null)
            {
                cam.targetPositionDampening = camPosDampeningDef;
                cam.targetOffset = Vector3.zero;
            }

            FinishIntroCameraAnimation();
            FinishBackToDefaultAnimation();
        }

        void RestorePositionDampening()
        {
            // StartCoroutine runs the coroutine to its first yield immediately, so the flag is
            // already set when this returns.
            if (!_restorePositionDampeningCor)
            {
                StartCoroutine("RestorePositionDampeningCor");
            }
        }

        IEnumerator RestorePositionDampeningCor()
        {
            _restorePositionDampeningCor = true;
            while (_restorePositionDampeningCor)
            {
                // SmoothStep with a small t moves only a fraction of the gap per frame, and aiming
                // one above the default lets it actually arrive. With default 15, from 0.5 toward
                // 16 at 60 fps and speed 2, t is about 0.033 and the first step adds about 0.05.
                cam.targetPositionDampening = Mathf.SmoothStep(cam.targetPositionDampening, camPosDampeningDef + 1, Time.deltaTime * restorePositionDampeningSpeed);

                yield return new WaitForEndOfFrame();

                // With the default 15, the loop stops once dampening passes 10 and jumps to 15; a
                // default at or below 10 ends when it is reached.
                if (cam.targetPositionDampening > 10 || cam.targetPositionDampening >= camPosDampeningDef)
                {
                    _restorePositionDampeningCor = false;
                    cam.targetPositionDampening = camPosDampeningDef;
                }
            }

            _restorePositionDampeningCor = false;
        }

        /// <summary>
        /// Each axis progress runs from 0 to 1 at its speed per second; with goBackYaw 4, yaw takes
        /// 0.25 s. The animation ends by itself once yaw, pitch and distance reach 1 and the offset
        /// is zero; offset progress advances only while the offset is nonzero.
        /// </summary>
        IEnumerator BackToDefaultAnimation()
        {
            _backToDefaultAnimationRunning = true;

            float animTime_Yaw = 0;
            float animTime_Pitch = 0;
            float animTime_Distance = 0;
            float animTime_Offset = 0;

            // Start values are captured once, so each axis interpolates from the pose at launch
            // rather than from the moving current value.
            float _yawAngle = cam.yawAngle;
            float _pitch = cam.pitchAngle;
            float _distance = cam.distance;
            Vector3 _tempOffsetVec = cam.targetOffset;
            Vector3 _tempOffsetVecStart = cam.targetOffset;

            while (_backToDefaultAnimationRunning)
            {
                dt = Time.deltaTime;

                // Progress is tested before it grows, so each axis gets a last write with progress
                // above 1, which SmoothStep clamps to the exact target.
                if (animTime_Yaw <= 1)
                {
                    animTime_Yaw += dt * goBackYaw;
                    cam.yawAngle = Mathf.SmoothStep(_yawAngle, setting.YawAngle, animTime_Yaw);
                }

                if (animTime_Pitch <= 1)
                {
                    animTime_Pitch += dt * goBackPitch;
                    cam.pitchAngle = Mathf.SmoothStep(_pitch, setting.PitchAngle, animTime_Pitch);
                }

                if (animTime_Distance <= 1)
                {
                    animTime_Distance += dt * goBackDistance;
                    cam.distance = Mathf.SmoothStep(_distance, setting.Distance, animTime_Distance);
                }

                if (cam.targetOffset != Vector3.zero)
                {
                    animTime_Offset += dt * goBackOffset;

                    // Offset progress adds both goBackOffset and the loaded intro's
                    // targetOffsetSpeed each frame; with 4 and 1 the offset returns to zero in 0.2
                    // s.
                    animTime_Offset += dt * introAnim.targetOffsetSpeed;

                    _tempOffsetVec.x = Mathf.SmoothStep(_tempOffsetVecStart.x, 0, animTime_Offset);
                    _tempOffsetVec.y = Mathf.SmoothStep(_tempOffsetVecStart.y, 0, animTime_Offset);
                    _tempOffsetVec.z = Mathf.SmoothStep(_tempOffsetVecStart.z, 0, animTime_Offset);

                    cam.targetOffset = _tempOffsetVec;
                }

                if (((animTime_Offset >= 1 || cam.targetOffset == Vector3.zero) && animTime_Distance >= 1 && animTime_Yaw >= 1 && animTime_Pitch >= 1))
                {
                    FinishBackToDefaultAnimation();
                }

                // While paused, each pass waits two end-of-frame yields instead of one.
                if (GameManager.Instance.IsPaused)
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();
            }
        }

        IEnumerator IntroCameraAnimationCor()
        {
            _introCameraAnimationRunning = true;
            OnIntroCameraAnimationStarted();

            float animTime_Yaw = 0;
            float animTime_Pitch = 0;
            float animTime_Distance = 0;
            float animTime_Offset = 0;

            // The intro runs with low dampening; it drifts back only during the offset animation
            // and is fully restored at game start or on stop.
            cam.targetPositionDampening = 0.5f;
            cam.distanceMax = 200;
            cam.distanceMin = 0;

            Vector3 _tempOffsetVec = introAnim.targetOffsetStart.Position;
            Vector3 _tempOffsetVecStart = introAnim.targetOffsetStart.Position;

            while (_introCameraAnimationRunning)
            {
                // Paused or with time frozen, it polls every 0.2 s of real time without advancing
                // any axis.
                if (GameManager.Instance.IsPaused || Time.timeScale == 0f)
                {
                    yield return new WaitForSecondsRealtime(0.2f);
                }
                else
                {
                    yield return new WaitForEndOfFrame();

                    dt = Time.deltaTime;

                    if (introAnim.yawAnimEnable)
                    {
                        animTime_Yaw += dt * introAnim.yawSpeed;
                        // Yaw, pitch and distance run from the intro's start values rather than
                        // the camera's current ones, toward the Back setting.
                        cam.yawAngle = Mathf.SmoothStep(introAnim.yawAngleStart, setting.YawAngle, animTime_Yaw);
                    }
                    else
                    {
                        // A disabled axis counts as done by setting 2, above the finish threshold,
                        // and keeps the value LoadAnimation gave it.
                        animTime_Yaw = 2;
                    }

                    if (introAnim.pitchAnimEnable)
                    {
                        animTime_Pitch += dt * introAnim.pitchSpeed;
                        cam.pitchAngle = Mathf.SmoothStep(introAnim.pitchAngleStart, setting.PitchAngle, animTime_Pitch);
                    }
                    else
                    {
                        animTime_Pitch = 2;
                    }

                    if (introAnim.distanceAnimEnable)
                    {
                        animTime_Distance += dt * introAnim.distanceSpeed;
                        cam.distance = Mathf.SmoothStep(introAnim.distanceStart, setting.Distance, animTime_Distance);
                    }
                    else
                    {
                        animTime_Distance = 2;
                    }


                    if (introAnim.targetOffsetAnimEnable)
                    {
                        animTime_Offset += dt * introAnim.targetOffsetSpeed;


                        _tempOffsetVec.x = Mathf.SmoothStep(_tempOffsetVecStart.x, 0, animTime_Offset);
                        _tempOffsetVec.y = Mathf.SmoothStep(_tempOffsetVecStart.y, 0, animTime_Offset);
                        _tempOffsetVec.z = Mathf.SmoothStep(_tempOffsetVecStart.z, 0, animTime_Offset);

                        cam.targetOffset = _tempOffsetVec;
                        // With factor dt * 0.2 the dampening only creeps toward the default, and
                        // only while the offset axis is enabled.
                        cam.targetPositionDampening = Mathf.SmoothStep(cam.targetPositionDampening, camPosDampeningDef, dt * 0.2f);
                    }
                    else
                    {
                        animTime_Offset = 2;
                    }


                    // Strict > 1 needs every axis past its target; the 0.1 s real-time wait holds
                    // the final pose before finishing stops this coroutine.
                    if (animTime_Offset > 1 && animTime_Distance > 1 && animTime_Yaw > 1 && animTime_Pitch > 1)
                    {
                        yield return new WaitForSecondsRealtime(0.1f);
                        FinishIntroCameraAnimation();
                    }
                }
            }
        }

        bool isInRange(float val, float min = 0.2f, float max = 1f)
        {
            return val > min && val < max;
        }

        void FinishBackToDefaultAnimation()
        {
            // Guarded by the running flag, so it does nothing when idle; an early stop also sets
            // the Back position.
            if (_backToDefaultAnimationRunning)
            {
                ResetCamera();
                _backToDefaultAnimationRunning = false;
                StopCoroutine("BackToDefaultAnimation");
            }
        }

        void ResetCamera()
        {
            CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Back);
        }

        void FinishIntroCameraAnimation()
        {
            // Only a running intro is finished, so Finished is raised once per run.
            if (_introCameraAnimationRunning)
            {
                _introCameraAnimationRunning = false;
                StopCoroutine("IntroCameraAnimationCor");

                OnIntroCameraAnimationFinished();

                // A yaw rounding to 0 also resets to Back; any other yaw is kept as the intro left
                // it.
                if (Mathf.RoundToInt(cam.yawAngle) == 0)
                {
                    ResetCamera();
                }

                cam.distanceMax = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.OutsideMaxDistance;
            }
        }

        void StartIntroCameraAnimation()
        {
            // A running intro or missing data sets Back directly instead of restarting.
            if (!_introCameraAnimationRunning && introAnim != null)
            {
                StartCoroutine("IntroCameraAnimationCor");
            }
            else
            {
                CameraSettingsManager.Instance.SetCameraPosition(RelativeCameraPosition.Back);

            }
        }

        void GameManager_Instance_GameRestart()
        {
            StopAllAnimations();
        }

        public bool ShouldShowIntro
        {
            get
            {
                // For example, restarting level A after its intro recorded A returns false, while
                // loading B returns true.
                if (disableIntroAfterRestart)
                {
                    return lastLoadedLevel != GameSettings.Instance.loadedLevelSettings.LevelName;
                }

                return true;
            }
        }

        private void LoadAnimData(string anim)
        {
            if (IntroCameraAnimDataManager.Instance != null)
            {
                // Targets the sensor center before the name is checked, so this happens even for
                // an unlisted animation; without a manager nothing here runs and introAnim keeps
                // its previous value.
                CameraSettingsManager.Instance.CarCamera.target = CameraSettingsManager.Instance.SelectCameraTarget(CameraTarget.SensorCenter);
                introAnim = null;

                string[] animList = IntroCameraAnimDataManager.Instance.GetAnimList();
                bool isListed = false;

                foreach (string s in animList)
                {
                    // Exact, case-sensitive match against the manager's list.
                    if (s == anim)
                    {
                        isListed = true;
                    }
                }

                if (!isListed)
                {
                    Debug.LogWarning(anim + "  is Missing   <<<<<<<<<<<<<<<<<   Intro camera animation saved in level: " + GameSettings.Instance.loadedLevelSettings.LevelName + "    doesn't exist !! >>>>>>>>>>>>>>>>> ");
                    return;
                }

                introAnim = IntroCameraAnimDataManager.Instance.LoadAnim(anim);

                if (GameManager.Instance.CurrentLevelSettings.EnableOverwriteCameraAnimData)
                {
                    // A zero level value means keep the animation's own value, so a level cannot
                    // override a start angle, distance or offset to exactly zero.
                    if (GameManager.Instance.CurrentLevelSettings.YawAngleStart != 0)
                    {
                        introAnim.yawAngleStart = GameManager.Instance.CurrentLevelSettings.YawAngleStart;
                    }
                    if (GameManager.Instance.CurrentLevelSettings.PitchAngleStart != 0)
                    {
                        introAnim.pitchAngleStart = GameManager.Instance.CurrentLevelSettings.PitchAngleStart;
                    }
                    if (GameManager.Instance.CurrentLevelSettings.DistanceStart != 0)
                    {
                        introAnim.distanceStart = GameManager.Instance.CurrentLevelSettings.DistanceStart;
                    }
                    if (GameManager.Instance.CurrentLevelSettings.TargetOffsetStart.Position != Vector3.zero)
                    {
                        introAnim.targetOffsetStart.Position = GameManager.Instance.CurrentLevelSettings.TargetOffsetStart.Position;
                    }
                }
            }
        }

        IEnumerator LoadAnimation()
        {
            _loadingAnimation = true;
            // Waits a frame at a time for a target; _loadingAnimation stays true meanwhile.
            while (cam.target == null)
            {
                yield return new WaitForEndOfFrame();
            }
            cam.distanceMax = 200;
            cam.distanceMin = 0;

            // Enabled axes start at the intro values; disabled ones take yaw 0, the Back pitch and
            // distance, and no offset, matching what IntroCameraAnimationCor leaves untouched.
            if (introAnim.yawAnimEnable)
                cam.yawAngle = introAnim.yawAngleStart;
            else
                cam.yawAngle = 0;

            if (introAnim.pitchAnimEnable)
                cam.pitchAngle = introAnim.pitchAngleStart;
            else
                cam.pitchAngle = setting.PitchAngle;

            if (introAnim.distanceAnimEnable)
                cam.SetDistance(introAnim.distanceStart);
            else
                cam.SetDistance(setting.Distance);

            if (introAnim.targetOffsetAnimEnable)
                cam.targetOffset = introAnim.targetOffsetStart.Position;
            else
                cam.targetOffset = Vector3.zero;

            cam.SetInPlaceImmediately();
            _loadingAnimation = false;
        }
    }
}
