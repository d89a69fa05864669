/*
 * Extends Vehicle with lazily cached lookups of its Drivetrain, Axles, SoundController and
 * TouchScreenCarController, and forwards Vehicle settings to them: drive permission and steering
 * sensitivity go to the touch controller, manual reverse inverts the drivetrain's autoReverse, and
 * stopping the engine also finishes the sound controller. It also keeps cabin state such as
 * blinkers, seatbelts, lights and wipers, pushing the wiper state into the two wiper animators.
 */
using ParkingGame.Cameras;
using UnityEngine;

public class Car : Vehicle
{
    public override bool CanDrive
    {
        get { return canDrive; }
        set
        {
            CarController.canDrive = value;
            canDrive = value;
        }
    }

    public Drivetrain Drivetrain
    {
        get
        {
            // Looks the component up only while the cache is empty, so a missing component is
            // searched for again on every access.
            if (drivetrain == null)
            {
                drivetrain = GetComponent<Drivetrain>();
            }

            return drivetrain;
        }
    }

    public Axles Axles
    {
        get
        {
            if (axles == null)
            {
                axles = GetComponent<Axles>();
            }

            return axles;
        }
    }

    public SoundController SoundController
    {
        get
        {
            if (soundController == null)
            {
                soundController = GetComponent<SoundController>();
            }

            return soundController;
        }
    }

    public TouchScreenCarController CarController
    {
        get
        {
            if (carController == null)
            {
                carController = GetComponent<TouchScreenCarController>();
            }

            return carController;
        }
    }

    public override float SteeringSensitivity
    {
        get
        {
            // A present controller's steerTime wins over the stored base value, which only serves
            // when there is no controller.
            if (CarController)
                return CarController.steerTime;
            else 
                return base.SteeringSensitivity;
        }
        set
        {
            // Stored on the base in every case so the fallback getter still has the value when no
            // controller is present.
            base.SteeringSensitivity = value;
            if (CarController)
                CarController.steerTime = value;
        }
    }

    public override bool ManualReverse
    {
        get { return !Drivetrain.autoReverse; }
        set { Drivetrain.autoReverse = !value; }
    }

    public override void StopEngine()
    {
        base.StopEngine();
        
        if (SoundController != null)
        {
            SoundController.Finish();
        }
    }

    public override void OnVehicleCollision(Collision collision)
    {
        CarController.SpeedControl = false;
        base.OnVehicleCollision(collision);
    }

    private Drivetrain drivetrain;
    private Axles axles;
    private SoundController soundController;
    private TouchScreenCarController carController;

    public bool LeftBlinkers { get; set; }
    public bool RightBlinkers { get; set; }
    public bool Seatbelts { get; set; }
    public int FrontLights { get; set; }

    public Animator insideWipers;
    public Animator outsideWipers;
    private bool _wipers;

    public bool Wipers
    {
        get { return _wipers; }
        set
        {
            _wipers = value;

            if (insideWipers != null)
            {
                // Each animator is optional and gets IsOn only when assigned.
                insideWipers.SetBool("IsOn", _wipers);
            }

            if (outsideWipers != null)
            {
                outsideWipers.SetBool("IsOn", _wipers);
            }
        }
    }
}
