/*
 * Checks camera selection: the position and type that CameraSettingsManager holds, ToggleView
 * stepping through its views, a mouse drag switching to the free position, the automatic camera
 * following driving direction, and the cabin wheel and lens flare components. Scene fills the
 * shared fields with one object holding the managers and vehicle camera settings, plus a
 * CarCameras and a car, and each test calls it first. Input is simulated through
 * Input.SetMouseButton and SetAxis, and a button press is a sent OnMouseUpAsButton.
 */
using System.Collections.Generic;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.VehicleSettings;
using Settings;
using UnityEngine;
using Xunit;
using CameraType = ParkingGame.Cameras.CameraType;
using P = ParkingGame.Cameras.RelativeCameraPosition;

public class CameraTests : SceneTest
{
    CameraSettingsManager csm;
    CarCameras cam;
    GameObject car;
    CarController ctl;

    // Managers, a camera on a vehicle; the vehicle's Back is at yaw 0, distance 6, Front at yaw 180, distance 5.
    void Scene(bool gameManager = true)
    {
        var g = new GameObject("game");
        csm = g.AddComponent<CameraSettingsManager>();
        g.AddComponent<CameraFreeMove>();
        g.AddComponent<VehicleSettingsManager>().CurrentVehicleSettings = new VehicleConfig { CameraSettings = new VehicleCameraSettings { OutsideCameraPositions = new List<OutsideCameraSetting> {
            new OutsideCameraSetting { RelativePosition = P.Back, Distance = 6 },
            new OutsideCameraSetting { RelativePosition = P.Front, YawAngle = 180, Distance = 5 } } } };
        // Left out only by ElementsWaitForGameManagerAndInvert, which adds its GameManager later.
        if (gameManager) { g.AddComponent<GameManager>(); }
        cam = new GameObject("camera").AddComponent<CarCameras>();
        car = new GameObject("car");
        car.AddComponent<Rigidbody>();
        ctl = car.AddComponent<CarController>();
        car.AddComponent<Vehicle>();
        cam.target = car.transform;
    }

    /// <summary>
    /// The object is parented to the car before T is added, so T sits under the car from the start.
    /// </summary>
    T Child<T>() where T : Component, new()
    {
        var o = new GameObject("part");
        o.transform.parent = car.transform;
        return o.AddComponent<T>();
    }

    ToggleView Toggle()
    {
        var o = new GameObject("toggle");
        o.AddComponent<Button>();
        var t = o.AddComponent<ToggleView>();
        t.views = new List<ToggleView.ViewType> { new(CameraType.Third, P.Back), new(CameraType.Third, P.Front), new(CameraType.Cabin, P.Back) };
        // Uses GameManager.Instance, so Toggle works only after Scene with its default argument.
        GameManager.Instance.LoadLevel(new LevelSettings { LevelName = "1" });
        return t;
    }

    /// <summary>
    /// SendMessage calls OnMouseUpAsButton on every component of the object, which counts as a
    /// click.
    /// </summary>
    static void Press(Component c) { c.gameObject.SendMessage("OnMouseUpAsButton", null); }

    void Drag()
    {
        // The button is held for exactly one frame with Mouse X at 30, which the free-move test
        // reads back as a yaw of 30.
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 30);
        Frames(1);
        Input.SetMouseButton(0, false);
    }

    void Is(P position, CameraType type)
    {
        Assert.Equal((position, type), (csm.CurrentCameraPosition, csm.CurrentCamType));
    }

    [Fact]
    public void ToggleViewPressesStepWrapAndLoadResets()
    {
        Scene();
        var t = Toggle();
        var toggled = new List<CameraType>();
        t.OnToggled += toggled.Add;
        // From the default Back Third the presses go to Front Third, then Front Cabin, then wrap
        // to Back Third; the cabin step keeps position Front.
        Press(t);
        Is(P.Front, CameraType.Third);
        // Trace: the camera sits at rotation*forward*-distance from the car at the origin. Yaw 180
        // turns forward to -z, so -5 along it is (0,0,5).
        Assert.True(cam.transform.position == new Vector3(0, 0, 5)); // in place at once, yaw 180
        Press(t);
        Is(P.Front, CameraType.Cabin);
        Press(t);
        Is(P.Back, CameraType.Third);
        Assert.Equal(new[] { CameraType.Third, CameraType.Cabin, CameraType.Third }, toggled);
        Press(t);
        // Loading a level resets the view to Back Third, whichever view the fourth press reached.
        GameManager.Instance.LoadLevel(new LevelSettings());
        Is(P.Back, CameraType.Third);
        // ChangeCamera sets the view directly, and the next press steps on from it.
        t.ChangeCamera(CameraType.Third, P.Front);
        Is(P.Front, CameraType.Third);
        Press(t);
        Is(P.Front, CameraType.Cabin);
    }

    [Fact]
    public void ToggleViewAfterFreeMoveReturnsToCurrentViewExceptInCabin()
    {
        Scene();
        var t = Toggle();
        Drag();
        Is(P.Free, CameraType.Third);
        Assert.Equal(30f, cam.yawAngle);
        // Leaving free move, a press returns to the current Back Third rather than the next view
        // and resets yaw from 30 to 0.
        Press(t);
        Is(P.Back, CameraType.Third);
        Assert.Equal(0f, cam.yawAngle);
        Press(t);
        // These two presses reach Front Cabin; after a drag there, the press wraps on to Back
        // Third.
        Press(t);
        Drag();
        Press(t);
        Is(P.Back, CameraType.Third);
    }

    [Fact]
    public void CameraPositionChangedOnlyOnRealChange()
    {
        Scene();
        var seen = new List<(P, CameraType)>();
        csm.CameraPositionChanged += (p, c) => seen.Add((p, c));
        // Trace: Third and Back are already current, so the first two calls raise nothing. Pivot
        // raises (Back, Pivot), the first Front raises (Front, Pivot), and the repeated Front
        // raises nothing.
        csm.ChangeCameraType(CameraType.Third);
        csm.SetCameraPosition(P.Back);
        csm.ChangeCameraType(CameraType.Pivot);
        csm.SetOutsideCameraPosition(P.Front);
        csm.SetOutsideCameraPosition(P.Front);
        Assert.Equal(new[] { (P.Back, CameraType.Pivot), (P.Front, CameraType.Pivot) }, seen);
    }

    [Fact]
    public void ElementActiveOnlyWithItsCameraType()
    {
        Scene();
        var e = new GameObject("e").AddComponent<ShowElementWithCameraType>();
        csm.ChangeCameraType(CameraType.Cabin);
        Assert.False(e.gameObject.activeSelf);
        csm.ChangeCameraType(CameraType.Third);
        Assert.True(e.gameObject.activeSelf);
    }

    [Fact]
    public void ElementsWaitForGameManagerAndInvert()
    {
        Scene(false);
        var e = new GameObject("e").AddComponent<ShowElementWithCameraType>();
        var inv = new GameObject("i");
        inv.SetActive(false); // fields are set before Awake, as Unity loads them
        // stateWithCamera false inverts the element, so this one stays active in Cabin.
        inv.AddComponent<ShowElementWithCameraType>().stateWithCamera = false;
        inv.SetActive(true);
        // The GameManager arrives after both elements, yet they are expected to follow the next
        // type change.
        new GameObject("gm").AddComponent<GameManager>();
        csm.ChangeCameraType(CameraType.Cabin);
        Assert.False(e.gameObject.activeSelf);
        Assert.True(inv.activeSelf);
    }

    [Fact]
    public void PivotCameraFollowsDrivingDirection()
    {
        Scene();
        car.AddComponent<VehicleAutomaticCamera>();
        // Yaw 90 turns the car's forward to +x, so a velocity of -2 along x is reversing and moves
        // the camera to Front at yaw 180. A velocity of +2 is driving forward and returns it to
        // Back.
        car.transform.rotation = Quaternion.Euler(0, 90, 0);
        csm.ChangeCameraType(CameraType.Pivot);
        car.GetComponent<Rigidbody>().velocity = new Vector3(-2, 0, 0);
        Frames(1);
        Is(P.Front, CameraType.Pivot);
        Assert.Equal(180f, cam.yawAngle);
        car.GetComponent<Rigidbody>().velocity = new Vector3(2, 0, 0);
        Frames(1);
        Is(P.Back, CameraType.Pivot);
    }

    [Fact]
    public void AutomaticCameraKeepsViewInDeadBandOtherTypesAndFree()
    {
        Scene();
        car.AddComponent<VehicleAutomaticCamera>();
        var body = car.GetComponent<Rigidbody>();
        csm.ChangeCameraType(CameraType.Pivot);
        // Reversing at speed 1 keeps Back, while speed 2 switched the view in the pivot test. The
        // later steps show that speed 2 changes nothing under Third or in the free position.
        body.velocity = new Vector3(0, 0, -1);
        Frames(1);
        Is(P.Back, CameraType.Pivot);
        body.velocity = new Vector3(0, 0, -2);
        csm.ChangeCameraType(CameraType.Third);
        Frames(1);
        Is(P.Back, CameraType.Third);
        csm.ChangeCameraType(CameraType.Pivot);
        csm.SetOutsideCameraPosition(P.Free);
        Frames(1);
        Is(P.Free, CameraType.Pivot);
    }

    [Fact]
    public void CabinWheelTurnsToSteeringOnlyInCabin()
    {
        Scene();
        ctl.steering = 0.5f;
        var wheel = Child<CabinWheel>().transform;
        Frames(60);
        // Outside the cabin view the wheel keeps its angle, even with steering at 0.5.
        Assert.Equal(0f, wheel.localEulerAngles.z);
        csm.ChangeCameraType(CameraType.Cabin);
        Frames(300);
        // 270 is -90 wrapped into the 0 to 360 range of localEulerAngles. The 300 frames leave
        // time for the turn to settle.
        Assert.InRange(wheel.localEulerAngles.z, 269.9f, 270.1f);
    }

    [Fact]
    public void CabinWheelAnimatorFollowsSteeringAndState()
    {
        Scene();
        ctl.steering = 0.5f;
        var anim = Child<Animator>();
        anim.gameObject.AddComponent<CabinWheelAnimation>();
        int left = Animator.StringToHash("Base.Left");
        anim.Play(Animator.StringToHash("Base.Idle"), 0, 0);
        Frames(1);
        Assert.False(anim.GetBool("Left"));
        csm.ChangeCameraType(CameraType.Cabin);
        Frames(1);
        // In the cabin view, steering 0.5 sets Left but not Right, and Speed starts at 0.
        Assert.Equal((true, false, 0f), (anim.GetBool("Left"), anim.GetBool("Right"), anim.GetFloat("Speed")));
        // With the Left state playing from halfway, Speed turns positive. Steering -0.5 makes it
        // negative while Left stays set.
        anim.Play(left, 0, 0.5f);
        Frames(10);
        Assert.True(anim.GetFloat("Speed") > 0);
        ctl.steering = -0.5f;
        Frames(10);
        Assert.True(anim.GetBool("Left") && !anim.GetBool("Right") && anim.GetFloat("Speed") < 0);
        // Rewinding the Left state to its start, with steering still at -0.5, switches the flags
        // to Right.
        anim.Play(left, 0, 0);
        Frames(1);
        Assert.True(!anim.GetBool("Left") && anim.GetBool("Right"));
    }

    [Fact]
    public void FlareScalesWithDistanceAndSwitchButtonToggles()
    {
        Scene();
        var flare = new GameObject("flare").AddComponent<LensFlare>();
        flare.brightness = 1;
        flare.gameObject.AddComponent<FlareBrightnessDistance>();
        var stop = new GameObject("stop").AddComponent<LensFlare>();
        stop.gameObject.AddComponent<StopFlareBrightnessDistance>();
        var b = new GameObject("switch");
        b.AddComponent<Button>();
        b.AddComponent<SwitchLensFlaresButton>().brightness = 0.2f;
        Frames(1);
        Assert.Equal(0.5f, flare.brightness); // distanceMin 3 / distance 6
        // The press sets the base to the switch's 0.2. With the distance cut to 3 the factor is 3
        // / 3 = 1, so 0.2 shows unscaled.
        Press(b.transform);
        cam.distance = 3;
        Frames(1);
        Assert.Equal(0.2f, flare.brightness);
        Press(b.transform);
        Frames(1);
        Assert.Equal(1f, flare.brightness);
        // Flares removed from the scene no longer follow the switch.
        Object.Destroy(flare.gameObject);
        Object.Destroy(stop.gameObject);
        Press(b.transform);
        Assert.Equal(1f, flare.brightness);
        // The stop flare, with no braking, stays at 0 as well.
        Assert.Equal(0f, stop.brightness);
    }

    [Fact]
    public void BrakeFlareRisesWhileBrakingAndFallsAfter()
    {
        Scene();
        var flare = new GameObject("stop").AddComponent<LensFlare>();
        flare.brightness = 1;
        flare.gameObject.AddComponent<StopFlareBrightnessDistance>();
        // The starting brightness of 1 is replaced as soon as the component runs.
        ctl.brakeKey = true;
        Frames(3);
        // The third argument is the number of decimal places compared.
        Assert.Equal(0.25f, flare.brightness, 3);
        Frames(10);
        // Ten more frames reach 0.5 and hold there; after release the value falls through 0.25 to
        // 0.
        Assert.Equal(0.5f, flare.brightness);
        ctl.brakeKey = false;
        Frames(3);
        Assert.Equal(0.25f, flare.brightness, 3);
        Frames(10);
        Assert.Equal(0f, flare.brightness);
    }
}
