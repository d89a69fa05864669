/*
 * Builds a parking level by hand from the game's components and drives it frame by frame, printing
 * what each script produced. Main first assembles the managers on one Level object, the orbit
 * camera, the car with its child parts, and the level's buttons, barrier, zone and buildings. It
 * then plays a fixed script: lights and flares, level loading with the intro, camera drags and
 * view changes, cabin steering, driving, the barrier and zone triggers, a crash, the quality
 * manager and the ad providers. Later steps rely on the state that earlier ones left, so their
 * order matters.
 */
using System;
using System.Collections.Generic;
using AndroidTools;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.IntroCameraAnimation;
using ParkingGame.VehicleSettings;
using Performance;
using Settings;
using UnityEngine;
using CameraType = ParkingGame.Cameras.CameraType;

/// <summary>
/// The start. Unity would load a level scene; here the scene is built from the game's classes as
/// it would hold them, and this program does the host's part: it runs frames, sends the physics
/// and touch messages and gives the player's input. Every printed value is read from the scripts.
/// </summary>
public static class Program
{
    /// <summary>
    /// Advances game time in 1/60-second frames while t stays below seconds, about 60 frames per
    /// second asked for. Because t adds up in float, a length like 0.1 can give six frames or
    /// seven.
    /// </summary>
    static void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
        {
            EngineLoop.Frame(1f / 60f);
        }
    }

    /// <summary>
    /// One frame with the first mouse button held: a camera drag by the current mouse axes.
    /// </summary>
    static void Drag()
    {
        // Releasing the button after this single frame keeps later frames from adding the mouse
        // axes to the camera again.
        Input.SetMouseButton(0, true);
        EngineLoop.Frame(1f / 60f);
        Input.SetMouseButton(0, false);
    }

    /// <summary>
    /// Creates a named object and parents it under parent; callers attach their components to the
    /// returned object.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    public static void Main()
    {
        // The level scene: the game's managers and the camera.
        GameObject world = new GameObject("Level");
        // Each manager sits on this one object and sets its static Instance in Awake, which is how
        // CameraFreeMove and the other scripts reach them.
        GameManager game = world.AddComponent<GameManager>();
        CameraSettingsManager cameras = world.AddComponent<CameraSettingsManager>();
        world.AddComponent<CameraFreeMove>();
        CrashHandling crashHandling = world.AddComponent<CrashHandling>();
        world.AddComponent<GameStateRecorder>();
        // Only Back and Front get outside settings. SetOutsideCameraPosition looks positions up
        // with FirstOrDefault, so a switch to Free finds none and keeps the camera's current
        // angles and distance.
        world.AddComponent<VehicleSettingsManager>().CurrentVehicleSettings = new VehicleConfig
        {
            CameraSettings = new VehicleCameraSettings
            {
                OutsideMaxDistance = 12f,
                OutsideCameraPositions = new List<OutsideCameraSetting>
                {
                    new OutsideCameraSetting { RelativePosition = RelativeCameraPosition.Back, YawAngle = 0f, PitchAngle = 15f, Distance = 6f },
                    new OutsideCameraSetting { RelativePosition = RelativeCameraPosition.Front, YawAngle = 180f, PitchAngle = 20f, Distance = 7f },
                },
            },
        };
        // The level settings later pick this animation by its name, Sweep. Yaw, pitch and distance
        // each start from their own value.
        world.AddComponent<IntroCameraAnimDataManager>().animations.Add(new IntroCameraAnimData
        {
            name = "Sweep", yawAnimEnable = true, yawSpeed = 0.5f, yawAngleStart = 120f, pitchAnimEnable = true, pitchSpeed = 0.5f,
            pitchAngleStart = 40f, distanceAnimEnable = true, distanceSpeed = 0.5f, distanceStart = 20f,
        });
        // The camera lives on its own object. CameraSettingsManager finds it with FindObjectOfType
        // the first time CarCamera is read, and then keeps it.
        CarCameras cam = new GameObject("Camera").AddComponent<CarCameras>();
        IntroCameraAnimations intro = world.AddComponent<IntroCameraAnimations>();

        // The car with its parts.
        GameObject carObject = new GameObject("Car");
        carObject.layer = LayerMask.NameToLayer("Vehicle");
        Rigidbody body = carObject.AddComponent<Rigidbody>();
        Collider carCollider = carObject.AddComponent<Collider>();
        TouchScreenCarController controller = carObject.AddComponent<TouchScreenCarController>();
        Drivetrain drivetrain = carObject.AddComponent<Drivetrain>();
        carObject.AddComponent<Axles>();
        carObject.AddComponent<SoundController>();
        AudioSource engineSound = carObject.AddComponent<AudioSource>();
        Car car = carObject.AddComponent<Car>();
        carObject.AddComponent<VehicleAutomaticCamera>();
        // The wipers animator is a child object; after car.Wipers is set, the print reads the IsOn
        // bool from this animator.
        car.insideWipers = Child("Wipers", carObject.transform).AddComponent<Animator>();

        GameObject wheelObject = Child("CabinWheel", carObject.transform);
        // The wheel is kept inactive while its components are attached, so in Unity's model they
        // all wake on SetActive(true) with every sibling already present.
        wheelObject.SetActive(false);
        wheelObject.AddComponent<CabinWheel>();
        Animator wheelAnimator = wheelObject.AddComponent<Animator>();
        wheelObject.AddComponent<CabinWheelAnimation>();
        // This element is tied to the Cabin camera type; wheelObject.activeSelf is printed after
        // later view changes.
        wheelObject.AddComponent<ShowElementWithCameraType>().cameraType = CameraType.Cabin;
        wheelObject.SetActive(true);

        GameObject spoiler = Child("Spoiler", carObject.transform);
        CarSpoilerAnimation spoilerAnimation = spoiler.AddComponent<CarSpoilerAnimation>();
        // The extended and hidden spots differ only in height, 0.3 against 0; the spoiler's
        // localPosition is printed at forward and at reverse speed.
        spoilerAnimation.extendedLocalPosition = new Vector3(0f, 0.3f, -2f);
        spoilerAnimation.hiddenLocalPosition = new Vector3(0f, 0f, -2f);

        GameObject buttons = new GameObject("SwitchFlaresButton");
        buttons.AddComponent<Button>();
        SwitchLensFlaresButton switchFlares = buttons.AddComponent<SwitchLensFlaresButton>();
        switchFlares.brightness = 0.2f;
        // The headlight and the brake light both start at brightness 1, and each has a
        // distance-based brightness script on the same object.
        LensFlare headlight = Child("Headlight", carObject.transform).AddComponent<LensFlare>();
        headlight.brightness = 1f;
        headlight.gameObject.AddComponent<FlareBrightnessDistance>();
        LensFlare brakeLight = Child("BrakeLight", carObject.transform).AddComponent<LensFlare>();
        brakeLight.brightness = 1f;
        brakeLight.gameObject.AddComponent<StopFlareBrightnessDistance>();

        GameObject lightBar = Child("EmergencyLights", carObject.transform);
        EmergencyLights emergency = lightBar.AddComponent<EmergencyLights>();
        List<LensFlare> beacons = new List<LensFlare>();
        // Four beacons are created, but only beacons[0] is sampled later.
        for (int i = 0; i < 4; i++)
        {
            beacons.Add(Child("Beacon" + i, lightBar.transform).AddComponent<LensFlare>());
        }
        emergency.lightsMode = EmergencyLights.EmergencyLightMode.SquaredIncrease;
        emergency.flashSpeed = 2f;
        emergency.maxLightBrightness = 1f;
        emergency.sirenSound = new AudioClip();

        // The view button, the entry barrier, a camera zone, the level's static parts and a
        // camera that renders once.
        GameObject viewButton = new GameObject("ToggleViewButton");
        viewButton.AddComponent<Button>();
        ToggleView toggle = viewButton.AddComponent<ToggleView>();
        toggle.views = new List<ToggleView.ViewType>
        {
            new ToggleView.ViewType(CameraType.Third, RelativeCameraPosition.Back),
            new ToggleView.ViewType(CameraType.Pivot, RelativeCameraPosition.Back),
            new ToggleView.ViewType(CameraType.Cabin, RelativeCameraPosition.Back),
        };
        List<string> toggled = new List<string>();
        // Each ToggleView event records the type together with the position the manager holds at
        // that moment. This builds the list printed after the view presses.
        toggle.OnToggled += type => toggled.Add(type + "/" + cameras.CurrentCameraPosition);

        GameObject barrier = new GameObject("EntryBarrier");
        EntryStripAnimator strip = barrier.AddComponent<EntryStripAnimator>();
        strip.strip = Child("Strip", barrier.transform).transform;
        strip.openRot = new Vector3(0f, 0f, 90f);
        strip.sound = barrier.AddComponent<AudioSource>();

        GameObject zone = new GameObject("CameraZone");
        // A vehicle inside this zone should put the camera in World mode; the mode is read while
        // inside and again after leaving.
        zone.AddComponent<VehicleCameraModeTrigger>().cameraModeInside = CarCameras.CameraMode.World;

        GameObject statics = new GameObject("Buildings");
        Renderer building = Child("House", statics.transform).AddComponent<MeshRenderer>();
        // The batching script sits on the parent of the house renderer; isPartOfStaticBatch is
        // printed before and after LoadLevel.
        statics.AddComponent<StaticBatchingAfterLevelLoaded>();

        GameObject snapshot = new GameObject("ReflectionSnapshot");
        snapshot.AddComponent<Camera>();
        snapshot.AddComponent<DestroyOnLoad>();
        int renders = 0;
        // Counts every post-render of any camera, so the count after the first frame shows how
        // often the snapshot camera drew.
        Camera.onPostRender += rendered => renders++;

        // One frame runs every script's start-up before the first prints.
        EngineLoop.Frame(1f / 60f);
        Console.WriteLine("render once: the snapshot camera rendered " + renders + " time(s); still in the scene: " + (snapshot != null));
        Console.WriteLine("static batching before the level loads: " + building.isPartOfStaticBatch);

        // Before the level loads the camera keeps the scene's distance limits (loading a level
        // sets distanceMin to 0, which darkens the distance-scaled flares): lights and flares.
        emergency.SwitchEmergencyLights(true);
        // least starts high and most starts low, so the first sample replaces both. The 120 frames
        // cover two seconds of flashing.
        float least = 1f;
        float most = 0f;
        for (int i = 0; i < 120; i++)
        {
            EngineLoop.Frame(1f / 60f);
            least = Math.Min(least, beacons[0].brightness);
            most = Math.Max(most, beacons[0].brightness);
        }
        // Read before the switch-off so the print can compare the siren in both states.
        bool sirenOn = emergency.GetComponent<AudioSource>().isPlaying;
        emergency.SwitchEmergencyLights(false);
        Console.WriteLine("lights on: a beacon flashed between " + least + " and " + most + ", siren " + sirenOn + "; off: beacon " + beacons[0].brightness + ", siren " + emergency.GetComponent<AudioSource>().isPlaying);
        // The headlight is read three times: before any press, after one press and 0.1 s of
        // frames, and after a second press.
        float automatic = headlight.brightness;
        buttons.SendMessage("OnMouseUpAsButton", null);
        Run(0.1f);
        float byValue = headlight.brightness;
        buttons.SendMessage("OnMouseUpAsButton", null);
        Run(0.1f);
        Console.WriteLine("headlight " + automatic + " at distance " + cam.distance + " (min " + cam.distanceMin + "), " + byValue + " by the switch, " + headlight.brightness + " after the next press");

        // Holding the brake for 0.2 s and then releasing it shows the brake light's brightness in
        // each state.
        controller.brakeKey = true;
        Run(0.2f);
        float braking = brakeLight.brightness;
        controller.brakeKey = false;
        Run(0.2f);
        Console.WriteLine("brake light " + braking + " while braking, " + brakeLight.brightness + " after");

        // The level loads with the intro sweep.
        bool introStarted = false;
        bool introFinished = false;
        // Both handlers only set flags, so the prints show whether the intro events fired during
        // LoadLevel or during the three seconds that follow.
        intro.IntroCameraAnimationStarted += () => introStarted = true;
        intro.IntroCameraAnimationFinished += () => introFinished = true;
        // LoadLevel raises its events synchronously, so anything their handlers set can already be
        // seen on the next line.
        game.LoadLevel(new LevelSettings { LevelName = "Parking 1", EnableIntroCameraAnim = true, LastSelectedIntroCameraAnimation = "Sweep" });
        Console.WriteLine("static batching once the level is loaded: " + building.isPartOfStaticBatch);
        Console.WriteLine("intro started: " + introStarted + ", camera at yaw " + cam.yawAngle + ", pitch " + cam.pitchAngle + ", distance " + cam.distance);
        Run(3f);
        Console.WriteLine("intro finished: " + introFinished + ", camera at yaw " + cam.yawAngle + ", pitch " + cam.pitchAngle + ", distance " + cam.distance + ", position " + cameras.CurrentCameraPosition);

        // The player drags the camera, then the game starts and the camera eases back.
        Input.SetAxis("Mouse X", 40f);
        // With Mouse X at 40, CameraFreeMove adds 40 to yawAngle and sets the Free position. Free
        // has no outside setting, so the camera snaps to the new yaw.
        Drag();
        Console.WriteLine("dragged to yaw " + cam.yawAngle + ", position " + cameras.CurrentCameraPosition);
        // StartGame only raises GameStarted. The following second of frames lets whichever handler
        // responds move the camera back.
        game.StartGame();
        Run(1f);
        Console.WriteLine("game started: eased back to yaw " + cam.yawAngle + ", pitch " + cam.pitchAngle + ", distance " + cam.distance + ", position " + cameras.CurrentCameraPosition);

        // The player drags the camera again and uses the view button.
        Drag();
        // Four presses over three views: the fourth wraps back to the first, filling toggled[0] to
        // toggled[3].
        for (int i = 0; i < 4; i++)
        {
            viewButton.SendMessage("OnMouseUpAsButton", null);
        }
        Drag();
        // Captured after the drag, while the manager holds the Free position, to compare with the
        // view that the next press picks.
        string dragged = cameras.CurrentCamType + "/" + cameras.CurrentCameraPosition;
        viewButton.SendMessage("OnMouseUpAsButton", null);
        Console.WriteLine("after the drag a press of the view button returns to " + toggled[0] + ", then " + toggled[1] + ", " + toggled[2] + ", wrapping to " + toggled[3] + "; after another drag (" + dragged + ") to " + toggled[4]);
        // All three views use Back, so asking for Cabin with Back has several matching entries to
        // choose from.
        toggle.ChangeCamera(CameraType.Cabin, RelativeCameraPosition.Back);
        Console.WriteLine("ChangeCamera to the Back views picks the last of them: " + cameras.CurrentCamType);
        Console.WriteLine("cabin wheel shown in Cabin view: " + wheelObject.activeSelf);

        // In the cabin the player steers and brakes.
        wheelAnimator.Play(Animator.StringToHash("Base.Idle"), 0, 0f);
        controller.steering = 0.5f;
        Run(0.1f);
        Console.WriteLine("steering 0.5 from Idle: Left " + wheelAnimator.GetBool("Left") + ", Right " + wheelAnimator.GetBool("Right"));
        // The wheel jumps to Left halfway through, then runs two seconds of frames to show the
        // Speed parameter that state ends up with.
        wheelAnimator.Play(Animator.StringToHash("Base.Left"), 0, 0.5f);
        Run(2f);
        Console.WriteLine("in the Left state the clip plays at Speed " + wheelAnimator.GetFloat("Speed"));
        Console.WriteLine("steering 0.5 turned the wheel to " + wheelObject.transform.localEulerAngles.z + " degrees (-90)");
        // One more view press leaves Cabin, and the wheel's activeSelf is printed for the new
        // type.
        viewButton.SendMessage("OnMouseUpAsButton", null);
        Console.WriteLine("cabin wheel shown in " + cameras.CurrentCamType + " view: " + wheelObject.activeSelf);

        // Driving in Pivot view.
        viewButton.SendMessage("OnMouseUpAsButton", null);
        // The car drives forward at 8 and then backward at 3, each held for two seconds. This lets
        // the camera position and the spoiler height be compared for each driving direction.
        body.velocity = car.transform.forward * 8f;
        Run(2f);
        Console.WriteLine(cameras.CurrentCamType + " view driving forward at " + car.DrivingDirection + ": " + cameras.CurrentCameraPosition);
        Console.WriteLine("spoiler at speed " + drivetrain.velo + ": " + spoiler.transform.localPosition);
        body.velocity = car.transform.forward * -3f;
        Run(2f);
        Console.WriteLine(cameras.CurrentCamType + " view reversing at " + car.DrivingDirection + ": " + cameras.CurrentCameraPosition);
        Console.WriteLine("spoiler at speed " + drivetrain.velo + ": " + spoiler.transform.localPosition);

        // Into and out of the entry barrier and the camera zone.
        barrier.SendMessage("OnTriggerEnter", carCollider);
        // The car enters the barrier still moving at -3. Half a second later the strip's angle is
        // recorded, and only then is the car stopped.
        Run(0.5f);
        float stillClosed = strip.strip.localEulerAngles.z;
        body.velocity = Vector3.zero;
        Run(0.5f);
        Console.WriteLine("barrier at " + stillClosed + " degrees while the car moves; once it slows, opening with sound " + strip.sound.isPlaying);
        // Three more seconds of frames run before the open angle and the sound state are printed.
        Run(3f);
        Console.WriteLine("barrier open at " + strip.strip.localEulerAngles.z + " degrees, sound " + strip.sound.isPlaying);
        barrier.SendMessage("OnTriggerExit", carCollider);
        // The strip's z angle is printed as the closed angle six seconds after the exit message.
        Run(6f);
        Console.WriteLine("car left: barrier closed at " + strip.strip.localEulerAngles.z + " degrees");
        zone.SendMessage("OnTriggerEnter", carCollider);
        // The mode is read between enter and exit, so inside holds the zone's mode and the later
        // print shows what the exit left.
        string inside = cam.cameraMode.ToString();
        zone.SendMessage("OnTriggerExit", carCollider);
        Console.WriteLine("camera mode in the zone " + inside + ", after it " + cam.cameraMode);

        // Car controls, a crash and the engine stopping.
        car.CanDrive = false;
        car.SteeringSensitivity = 0.4f;
        car.ManualReverse = true;
        car.Wipers = true;
        Console.WriteLine("controller canDrive " + controller.canDrive + ", steerTime " + controller.steerTime + "; manual reverse " + car.ManualReverse + " (autoReverse " + drivetrain.autoReverse + "); wipers " + car.insideWipers.GetBool("IsOn"));
        string crash = "none";
        // ShouldGameEnd carries Success, the only CrashHandlingResult; subscribing before the
        // collision lets crash record it.
        crashHandling.ShouldGameEnd += result => crash = result.ToString();
        carObject.SendMessage("OnCollisionEnter", new Collision());
        // The engine sound is started just before StopEngine, so its isPlaying afterwards shows
        // whether stopping silenced it.
        engineSound.Play();
        car.StopEngine();
        Console.WriteLine("collision: speed control " + controller.SpeedControl + ", crash handling " + crash + "; engine stopped, sound " + engineSound.isPlaying);

        // The quality manager, with the remote parameters arriving after Init.
        SystemInfo.systemMemorySize = 2048;
        AndroidQualityChangeManager quality = AndroidQualityChangeManager.Instance;
        bool qualityReady = false;
        quality.IsInitializedEvent += () => qualityReady = true;
        quality.Init();
        // Captured right after Init, before the remote parameters exist, so true means Init did
        // not finish on its own.
        bool waited = !qualityReady;
        // The print then shows quality.minFPSToChangeQuality next to this value of 40.
        PluginManager.SetRemoteParameters(new Dictionary<string, string> { { "MIN_FPS_TO_CHANGE_QUALITY", "40" } });
        Console.WriteLine("quality waited for the remote parameters: " + waited + "; initialized " + qualityReady + ", device " + DevicePerformance.Instance.PerformanceClass
            + ", quality " + PlayerPrefs.GetInt("QualitySelected", -1) + ", min FPS " + quality.minFPSToChangeQuality);
        // Changing the class afterwards shows whether the saved QualitySelected follows it; -1 in
        // the prints means no value was saved.
        DevicePerformance.Instance.SetPerformanceClass(DevicePerformanceClass.Medium);
        Console.WriteLine("class changed to Medium: saved quality " + PlayerPrefs.GetInt("QualitySelected", -1));

        // The ad providers, each initialised and showing one ad of each kind it offers.
        GameObject ads = new GameObject("Ads");
        // seen collects event texts for one provider at a time and is cleared between providers.
        List<string> seen = new List<string>();
        AOLProvider aol = new GameObject("AOLProvider").AddComponent<AOLProvider>();
        // Initialize takes a parent transform and an id array; the AOL ids are printed afterwards
        // from its fields.
        aol.Initialize(ads.transform, new[] { "site", "parking" });
        aol.InterstitialDisplayEvent += tag => seen.Add("interstitial shown " + tag);
        aol.BannerHideEvent += () => seen.Add("banner hidden");
        aol.VideoDisplayEvent += tag => seen.Add("video shown " + tag);
        aol.VideoWatchedWithSuccessEvent += points => seen.Add("reward " + points);
        // Both caches are requested first and a tenth of a second runs, so the ads have frames to
        // load before they are shown.
        aol.CacheInterstitial("level end");
        aol.CacheVideo("coins");
        Run(0.1f);
        aol.ShowAd("level end");
        aol.ShowBanner(BannerPosition.Bottom);
        aol.HideBanner();
        aol.ShowVideoForCoin("coins");
        Run(0.1f);
        Console.WriteLine("AOL ids " + aol.interstitialId + ", " + aol.videoId + ", " + aol.bannerId + ": " + string.Join(", ", seen));
        seen.Clear();

        AdColonyProvider adColony = new GameObject("AdColonyProvider").AddComponent<AdColonyProvider>();
        adColony.Initialize(ads.transform, new[] { "app", "rewarded" });
        adColony.VideoDisplayEvent += tag => seen.Add("video shown " + tag);
        adColony.VideoWatchedWithSuccessEvent += points => seen.Add("reward " + points);
        adColony.TouchesDisableEvent += () => seen.Add("touches off");
        adColony.TouchesEnableEvent += () => seen.Add("touches on");
        adColony.CacheVideo("coins");
        Run(0.1f);
        adColony.ShowVideoForCoin("coins");
        Run(0.1f);
        Console.WriteLine("AdColony: " + string.Join(", ", seen));

        // YouAppi is called only through its static binding, with no provider object or events, so
        // the output is whatever the binding writes.
        Console.WriteLine("YouAppi, through the Java wrapper:");
        YouAppiBinding.Initialize("token", "interstitial", "video");
        YouAppiBinding.LoadInterstitial();
        YouAppiBinding.ShowInterstitial();
        YouAppiBinding.LoadVideo();
        YouAppiBinding.ShowVideo();
    }
}
