/*
 * Checks camera mode trigger zones, the intro camera animation that a level load starts, the entry
 * barrier, static batching after a load, and DestroyOnLoad. Scene puts the managers on one object,
 * along with vehicle camera settings whose Back view is yaw 0, pitch 10, distance 8. It adds an
 * intro animation, Sweep, that starts at yaw 90 and distance 40, plus a CarCameras and a car on
 * the Vehicle layer, then runs one frame. Load wraps GameManager.LoadLevel, and started and
 * finished count the intro's events.
 */
using System.Collections.Generic;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.IntroCameraAnimation;
using ParkingGame.VehicleSettings;
using Settings;
using UnityEngine;
using Xunit;

public class GameplayTests : SceneTest
{
    GameManager gm;
    CarCameras cam;
    IntroCameraAnimations intro;
    Collider car;
    Rigidbody body;
    /// <summary>
    /// The overrides test reads yawAngleStart back to show that level overrides leave this object
    /// unchanged.
    /// </summary>
    IntroCameraAnimData anim = new IntroCameraAnimData { name = "Sweep", yawAnimEnable = true, yawSpeed = 1, yawAngleStart = 90, distanceAnimEnable = true, distanceSpeed = 1, distanceStart = 40 };
    int started, finished;

    static OutsideCameraSetting At(RelativeCameraPosition p, float yaw)
    {
        return new OutsideCameraSetting { RelativePosition = p, YawAngle = yaw, PitchAngle = 10, Distance = 8 };
    }

    void Scene()
    {
        GameObject g = new GameObject("Game");
        gm = g.AddComponent<GameManager>();
        g.AddComponent<CameraSettingsManager>();
        g.AddComponent<CameraFreeMove>();
        g.AddComponent<CrashHandling>();
        g.AddComponent<GameStateRecorder>();
        // OutsideMaxDistance 12 is what the intro test expects in cam.distanceMax once the intro
        // ends.
        g.AddComponent<VehicleSettingsManager>().CurrentVehicleSettings = new VehicleConfig { CameraSettings = new VehicleCameraSettings { OutsideMaxDistance = 12, OutsideCameraPositions = new List<OutsideCameraSetting> { At(RelativeCameraPosition.Back, 0), At(RelativeCameraPosition.Front, 180) } } };
        g.AddComponent<IntroCameraAnimDataManager>().animations.Add(anim);
        cam = new GameObject("Camera").AddComponent<CarCameras>();
        intro = new GameObject("Intro").AddComponent<IntroCameraAnimations>();
        intro.IntroCameraAnimationStarted += () => started++;
        intro.IntroCameraAnimationFinished += () => finished++;
        GameObject v = new GameObject("Car") { layer = LayerMask.NameToLayer("Vehicle") };
        body = v.AddComponent<Rigidbody>();
        v.AddComponent<Vehicle>();
        car = v.AddComponent<Collider>();
        Frames(1);
    }

    void Load(string level = "L1", bool on = true, string name = "Sweep")
    {
        gm.LoadLevel(new LevelSettings { LevelName = level, EnableIntroCameraAnim = on, LastSelectedIntroCameraAnimation = name });
    }

    void AssertBack()
    {
        // These are the values of At(Back, 0); the third argument is the number of decimal places.
        Assert.Equal(0, cam.yawAngle, 3);
        Assert.Equal(10, cam.pitchAngle);
        Assert.Equal(8, cam.distance, 3);
    }

    [Fact]
    public void ZoneSetsItsModeWhileTheVehicleIsInside()
    {
        Scene();
        VehicleCameraModeTrigger zone = new GameObject("Zone").AddComponent<VehicleCameraModeTrigger>();
        zone.cameraModeInside = CarCameras.CameraMode.World;
        Frames(1);
        // A collider that is not the vehicle leaves the default TargetRelative in place.
        zone.gameObject.SendMessage("OnTriggerEnter", new GameObject("Cone").AddComponent<Collider>());
        Assert.Equal(CarCameras.CameraMode.TargetRelative, cam.cameraMode);
        zone.gameObject.SendMessage("OnTriggerEnter", car);
        Assert.Equal(CarCameras.CameraMode.World, cam.cameraMode);
        zone.gameObject.SendMessage("OnTriggerExit", car);
        Assert.Equal(CarCameras.CameraMode.TargetRelative, cam.cameraMode);
    }

    [Fact]
    public void LeavingTheLastOfOverlappingZonesRestoresTheModeFromBefore()
    {
        Scene();
        GameObject a = new GameObject("A"), b = new GameObject("B");
        a.AddComponent<VehicleCameraModeTrigger>().cameraModeInside = CarCameras.CameraMode.World;
        b.AddComponent<VehicleCameraModeTrigger>().cameraModeInside = CarCameras.CameraMode.World;
        Frames(1);
        a.SendMessage("OnTriggerEnter", car);
        b.SendMessage("OnTriggerEnter", car);
        a.SendMessage("OnTriggerExit", car);
        Assert.Equal(CarCameras.CameraMode.World, cam.cameraMode);
        b.SendMessage("OnTriggerExit", car);
        Assert.Equal(CarCameras.CameraMode.TargetRelative, cam.cameraMode);
    }

    [Fact]
    public void IntroSweepsFromTheAnimationStartToBack()
    {
        Scene();
        Load();
        // The intro starts inside LoadLevel, with no frame run, at the animation's start values.
        Assert.Equal(1, started);
        Assert.Equal(90, cam.yawAngle);
        Assert.Equal(40, cam.distance);
        Frames(30);
        // After 30 frames the yaw is between start and end; by 90 frames the intro has finished at
        // Back.
        Assert.InRange(cam.yawAngle, 1, 89);
        Frames(60);
        Assert.Equal(1, finished);
        AssertBack();
        Assert.Equal(12, cam.distanceMax);
    }

    [Fact]
    public void LevelOverridesReplaceNonZeroStartValuesOfACopy()
    {
        Scene();
        // Only YawAngleStart is given, so DistanceStart stays 0 and the animation's 40 is kept.
        gm.LoadLevel(new LevelSettings { LevelName = "L1", EnableIntroCameraAnim = true, LastSelectedIntroCameraAnimation = "Sweep", EnableOverwriteCameraAnimData = true, YawAngleStart = 45 });
        Assert.Equal(45, cam.yawAngle);
        Assert.Equal(40, cam.distance);
        Assert.Equal(90, anim.yawAngleStart);
    }

    [Theory]
    [InlineData(false, "Sweep")]
    [InlineData(true, "Missing")]
    public void IntroOffOrUnlistedSnapsToBack(bool on, string name)
    {
        Scene();
        // Scene leaves the target unset, and the position check below needs the car as target.
        cam.target = car.transform;
        // Front is set first, so the snap back to Back shows.
        CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Front);
        Load("L1", on, name);
        AssertBack();
        Assert.Equal(RelativeCameraPosition.Back, CameraSettingsManager.Instance.CurrentCameraPosition);
        // Trace: Euler(10,0,0) tilts forward down to (0, -0.174, 0.985), and -8 times that is
        // about (0, 1.39, -7.88): behind the car and above it.
        Assert.True(cam.transform.position == Quaternion.Euler(10, 0, 0) * Vector3.forward * -8);
        Assert.Equal(0, started);
        // With the intro off, finish fires once without a start; with an unlisted name neither
        // fires.
        Assert.Equal(on ? 0 : 1, finished);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FreeMoveOrCrashStopsTheIntroAndGameStartEasesBack(bool crash)
    {
        Scene();
        Load();
        Frames(20);
        if (crash)
        {
            car.gameObject.SendMessage("OnCollisionEnter", new Collision());
        }
        else
        {
            Input.SetMouseButton(0, true);
            Input.SetAxis("Mouse X", 5);
            Frames(1);
            Input.SetMouseButton(0, false);
        }
        // This is the yaw when the intro stopped; 60 more frames must leave it unchanged. The
        // upper bound of 95 allows the start of 90 plus the drag's 5.
        float yaw = cam.yawAngle;
        Frames(60);
        Assert.Equal(1, finished);
        Assert.Equal(yaw, cam.yawAngle);
        Assert.InRange(yaw, 10, 95);
        // StartGame brings the camera from the stopped pose back to Back within 30 frames.
        gm.StartGame();
        Frames(30);
        AssertBack();
        Assert.Equal(RelativeCameraPosition.Back, CameraSettingsManager.Instance.CurrentCameraPosition);
    }

    [Fact]
    public void DisableIntroAfterRestartShowsItOncePerLevel()
    {
        Scene();
        // After RestartGame the intro does not start again, but loading another level starts it
        // once more.
        intro.disableIntroAfterRestart = true;
        Load();
        Frames(20);
        gm.RestartGame();
        Frames(90);
        Assert.Equal(1, started);
        AssertBack();
        Load("L2");
        Assert.Equal(2, started);
    }

    EntryStripAnimator Barrier()
    {
        Scene();
        Load("L1", false);
        EntryStripAnimator b = new GameObject("Barrier").AddComponent<EntryStripAnimator>();
        b.strip = new GameObject("Strip").transform;
        b.strip.parent = b.transform;
        // Open means the strip at local z 90, and closed is 0.
        b.openRot = new Vector3(0, 0, 90);
        b.sound = b.gameObject.AddComponent<AudioSource>();
        Frames(1);
        return b;
    }

    [Fact]
    public void BarrierOpensForASlowVehicleAndClosesWhenItLeaves()
    {
        EntryStripAnimator b = Barrier();
        // At speed 3 the vehicle is too fast, so 60 frames inside leave the strip shut and the
        // sound silent.
        body.velocity = new Vector3(0, 0, 3);
        b.gameObject.SendMessage("OnTriggerEnter", car);
        Frames(60);
        Assert.Equal(0, b.strip.localEulerAngles.z);
        Assert.False(b.sound.isPlaying);
        body.velocity = Vector3.zero;
        // Once the vehicle stops, opening starts within 10 frames with sound. 170 more frames
        // bring the strip to 89–90 with the sound ended.
        Frames(10);
        Assert.True(b.sound.isPlaying);
        Frames(170);
        Assert.InRange(b.strip.localEulerAngles.z, 89, 90);
        Assert.False(b.sound.isPlaying);
        b.gameObject.SendMessage("OnTriggerExit", car);
        // Waits up to 600 frames for the closing sound, since closing starts some time after the
        // exit; 30 frames later the strip is part way down.
        for (int i = 0; i < 600 && !b.sound.isPlaying; i++)
        {
            Frames(1);
        }
        Frames(30);
        // The vehicle comes back while the strip closes: it opens all the way again.
        Assert.InRange(b.strip.localEulerAngles.z, 2, 88);
        b.gameObject.SendMessage("OnTriggerEnter", car);
        Frames(200);
        Assert.InRange(b.strip.localEulerAngles.z, 89, 90);
        b.gameObject.SendMessage("OnTriggerExit", car);
        Frames(400);
        Assert.InRange(b.strip.localEulerAngles.z, 0, 1);
        Assert.False(b.sound.isPlaying);
    }

    [Fact]
    public void VehicleLoadResetsTheBarrier()
    {
        EntryStripAnimator b = Barrier();
        b.gameObject.SendMessage("OnTriggerEnter", car);
        Frames(30);
        // Reloading with the car still inside returns the strip to 0 within 60 frames.
        Load("L1", false);
        Frames(60);
        Assert.Equal(0, b.strip.localEulerAngles.z);
        // Entering and leaving in the same frame leaves the strip closed after 200 frames.
        b.gameObject.SendMessage("OnTriggerEnter", car);
        b.gameObject.SendMessage("OnTriggerExit", car);
        Frames(200);
        Assert.InRange(b.strip.localEulerAngles.z, 0, 1);
    }

    [Fact]
    public void StaticBatchingCombinesOnceTheLevelIsLoaded()
    {
        Scene();
        GameObject a = new GameObject("Static"), o = new GameObject("Obstacles");
        a.AddComponent<StaticBatchingAfterLevelLoaded>();
        o.AddComponent<StaticBatchingAfterLevelLoadedObstacles>();
        Renderer ra = Child(a), ro = Child(o);
        // Without a level load, two frames leave both child renderers unbatched.
        Frames(2);
        Assert.False(ra.isPartOfStaticBatch || ro.isPartOfStaticBatch);
        Load();
        Frames(1);
        Assert.True(ra.isPartOfStaticBatch && ro.isPartOfStaticBatch);
    }

    static Renderer Child(GameObject root)
    {
        GameObject c = new GameObject("Mesh");
        c.transform.parent = root.transform;
        return c.AddComponent<MeshRenderer>();
    }

    [Fact]
    public void DestroyOnLoadRendersOnceAndRemovesItself()
    {
        GameObject g = new GameObject("Snapshot");
        Camera c = g.AddComponent<Camera>();
        g.AddComponent<DestroyOnLoad>();
        int renders = 0;
        // Camera.onPostRender is static, so the handler counts only this camera and is cleared at
        // the end.
        Camera.onPostRender = x => { if (x == c) { renders++; } };
        Assert.False(g == null);
        // Within two frames the camera renders once and its object is gone; this test builds no
        // Scene.
        Frames(2);
        Assert.Equal(1, renders);
        Assert.True(g == null);
        Camera.onPostRender = null;
    }
}
