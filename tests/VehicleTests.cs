/*
 * Builds minimal objects for a spoiler, emergency lights and a Car, then steps the engine loop
 * with Frames and checks the results. Lights and Flares give each light test four child flares and
 * a camera whose distance sets a brightness scale. The Car test sets its properties and checks
 * that each one reaches the matching component, animator or crash event.
 */
using System.Linq;
using ParkingGame.Gameplay;
using UnityEngine;
using Xunit;
using Mode = EmergencyLights.EmergencyLightMode;

public class VehicleTests : SceneTest
{
    [Fact]
    public void Spoiler_ExtendsAtThresholdSpeedAndHidesBelow()
    {
        GameObject car = new GameObject("Car");
        Rigidbody body = car.AddComponent<Rigidbody>();
        car.AddComponent<Drivetrain>();
        GameObject spoiler = new GameObject("Spoiler");
        spoiler.transform.parent = car.transform;
        CarSpoilerAnimation anim = spoiler.AddComponent<CarSpoilerAnimation>();
        anim.extendSpilerAtVelo = 5f;
        anim.extensionSpeed = 60f;
        anim.extendedLocalPosition = new Vector3(0, 1, 0);

        // 4.9 is just under the 5 threshold, so the spoiler must stay at its rest position.
        body.velocity = new Vector3(0, 0, 4.9f);
        Frames(3);
        Assert.Equal(Vector3.zero, spoiler.transform.localPosition);
        // Exactly 5 counts as reaching the threshold, and three frames at speed 60 are enough to
        // reach the extended position.
        body.velocity = new Vector3(0, 0, 5f);
        Frames(3);
        Assert.Equal(anim.extendedLocalPosition, spoiler.transform.localPosition);
        body.velocity = new Vector3(0, 0, 4.9f);
        Frames(3);
        Assert.Equal(Vector3.zero, spoiler.transform.localPosition);
    }

    [Fact]
    public void EmergencyLights_EachModeFlashesAndSirenPlaysUntilSwitchedOff()
    {
        // Camera at twice distanceMin: every brightness is scaled by 0.5.
        EmergencyLights lights = Lights(Mode.LinearIncrease, 12f, 6f);
        AudioSource siren = lights.GetComponent<AudioSource>();
        // The siren is already playing after Start because the lights are switched on and a clip
        // is set.
        Assert.True(siren.isPlaying);

        // Each row lists the four flare brightnesses right after switching to that mode, already
        // halved by the camera scale.
        var patterns = new[] {
            (Mode.LinearIncrease, new[] { 0f, 0.125f, 0.25f, 0.375f }),
            (Mode.LinearDecrease, new[] { 0.5f, 0.375f, 0.25f, 0.125f }),
            (Mode.SquaredIncrease, new[] { 0.5f, 0.125f, 0f, 0.125f }),
            (Mode.SquaredDecrease, new[] { 0f, 0.375f, 0.5f, 0.375f }),
            (Mode.Sinusoid, new[] { 0f, 0.5f, 0f, 0.5f }),
            (Mode.Cosinusoid, new[] { 0.5f, 0f, 0.5f, 0f }) };
        foreach ((Mode mode, float[] pattern) in patterns)
        {
            lights.ChangeLightsMode(mode);
            Assert.Equal(pattern, Flares(lights));
            // min starts at 9, above any scaled brightness, so the first reading replaces it.
            float[] min = { 9, 9, 9, 9 }, max = new float[4];
            // Sixty frames of 1/60 s give one second of flashing at flashSpeed 5, and in that time
            // each flare must reach both 0 and the scaled peak 0.5.
            for (int f = 0; f < 60; f++)
            {
                Frames(1);
                float[] now = Flares(lights);
                for (int i = 0; i < 4; i++)
                {
                    min[i] = System.Math.Min(min[i], now[i]);
                    max[i] = System.Math.Max(max[i], now[i]);
                }
            }
            Assert.All(min, b => Assert.Equal(0f, b));
            Assert.All(max, b => Assert.Equal(0.5f, b));
        }

        // Switching off must zero every flare within five frames and stop the siren.
        lights.SwitchEmergencyLights();
        Frames(5);
        Assert.All(Flares(lights), b => Assert.Equal(0f, b));
        Assert.False(siren.isPlaying);
    }

    [Fact]
    public void EmergencyLights_AlwaysOnScalesByCameraDistance()
    {
        // Far camera: distanceMin / distance = 5 / 20.
        EmergencyLights lights = Lights(Mode.AlwaysOn, 20f, 5f);
        Frames(5);
        // AlwaysOn holds steady at maxLightBrightness 1 times 5 / 20, so 0.25.
        Assert.All(Flares(lights), b => Assert.Equal(0.25f, b));
    }

    [Fact]
    public void Car_ControlsReachControllerDrivetrainAnimatorsAndCrashHandling()
    {
        CrashHandling crash = new GameObject("Crash").AddComponent<CrashHandling>();
        Car car = NewCar();
        TouchScreenCarController controller = car.GetComponent<TouchScreenCarController>();
        AudioSource engine = car.GetComponent<AudioSource>();
        engine.Play();
        car.insideWipers = new GameObject("In").AddComponent<Animator>();
        car.outsideWipers = new GameObject("Out").AddComponent<Animator>();

        car.CanDrive = false;
        Assert.False(controller.canDrive);
        car.CanDrive = true;
        Assert.True(controller.canDrive);
        // SteeringSensitivity is passed on as the controller's steerTime.
        car.SteeringSensitivity = 0.3f;
        Assert.Equal(0.3f, controller.steerTime);
        // Manual reverse turns off the drivetrain's autoReverse.
        car.ManualReverse = true;
        Assert.False(car.GetComponent<Drivetrain>().autoReverse);
        Assert.True(car.ManualReverse);
        car.Wipers = true;
        Assert.True(car.insideWipers.GetBool("IsOn"));
        Assert.True(car.outsideWipers.GetBool("IsOn"));

        // StopEngine silences the engine audio and also turns driving off.
        car.StopEngine();
        Assert.False(engine.isPlaying);
        Assert.False(car.CanDrive);

        // Stays null unless ShouldGameEnd fires, so the final assert also proves the event was
        // raised.
        CrashHandling.CrashHandlingResult? result = null;
        crash.ShouldGameEnd += r => result = r;
        // SendMessage calls OnCollisionEnter on the car's components, which must turn speed
        // control off and report Success.
        car.gameObject.SendMessage("OnCollisionEnter", new Collision());
        Assert.False(controller.SpeedControl);
        Assert.Equal(CrashHandling.CrashHandlingResult.Success, result);
    }

    private static Car NewCar()
    {
        GameObject car = new GameObject("Car");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Drivetrain>();
        car.AddComponent<TouchScreenCarController>();
        car.AddComponent<SoundController>();
        car.AddComponent<AudioSource>();
        // Car is added last, after the other components the test reads back through GetComponent.
        return car.AddComponent<Car>();
    }

    // Four flares under the lights, max brightness 1, switched on; the scene's camera at
    // distance/distanceMin. Start has run on return.
    private static EmergencyLights Lights(Mode mode, float distance, float distanceMin)
    {
        // The camera exists before the lights' first frame, so its distance / distanceMin ratio is
        // already there when Start runs.
        CarCameras cam = new GameObject("Camera").AddComponent<CarCameras>();
        cam.distance = distance;
        cam.distanceMin = distanceMin;
        GameObject root = new GameObject("Lights");
        for (int i = 0; i < 4; i++)
        {
            GameObject flare = new GameObject("Flare" + i);
            flare.transform.parent = root.transform;
            flare.AddComponent<LensFlare>();
        }
        EmergencyLights lights = root.AddComponent<EmergencyLights>();
        lights.lightsMode = mode;
        lights.maxLightBrightness = 1f;
        lights.flashSpeed = 5f;
        lights.emergencyLightsSwitch = true;
        lights.sirenSound = new AudioClip();
        // One frame runs Start before the caller reads any brightness.
        Frames(1);
        return lights;
    }

    private static float[] Flares(EmergencyLights lights)
    {
        // GetComponentsInChildren returns the flares in hierarchy order, Flare0 to Flare3, so
        // array positions match the pattern columns.
        return lights.GetComponentsInChildren<LensFlare>().Select(f => f.brightness).ToArray();
    }
}
