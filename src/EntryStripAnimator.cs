/*
 * Swings a barrier strip open when vehicles or traffic cars are in its trigger and closes it after
 * they leave. A count of the colliders inside drives the strip. Entering or staying asks for the
 * StripOpen coroutine, and leaving with the count at zero asks for StripClose. animState guards
 * each request, and both coroutines are stopped and started by name, so one replaces the other
 * instead of stacking. Opening for the player's vehicle first waits for it to nearly stop, and
 * rotation only moves while GameStateRecorder is recording. VehicleLoaded resets the strip to
 * closed.
 */
using UnityEngine;
using System.Collections;

public class EntryStripAnimator : MonoBehaviour {
    /// <summary>
    /// Interpolation factor per second of frame time; a larger value closes the gap to the target
    /// rotation faster.
    /// </summary>
    private const float OPENING_MULTIPLIER = 1.75f;
    private const float CLOSING_MULTIPLIER = 1.75f;

    /// <summary>
    /// Tolerance in degrees on each Euler axis for counting the strip as having reached its target
    /// rotation.
    /// </summary>
    private const float FLOAT_COMPARING_EPSILON = 1f;

    public Transform strip;
    private StripAnimState animState;
    private bool isVehicle;
    private bool cantClose;
    private bool isStripCloseRun;
    public Vector3 openRot = new Vector3(0, 0, -90);
    private Vector3 closedRot = Vector3.zero;

    private int vehicleLayer;
    private int trafficCarLayer;



    public AudioSource sound;
    /// <summary>
    /// Number of vehicle or traffic-car colliders in the trigger; entries add one and exits take
    /// one away.
    /// </summary>
    private int collidersInside;

	//====================================================

	private void Start()
	{
        animState = StripAnimState.isClosed;
        // Layers are looked up by name once, so the trigger callbacks only compare integers.
        vehicleLayer = LayerMask.NameToLayer("Vehicle");
        trafficCarLayer = LayerMask.NameToLayer("TrafficCar");
        if (sound != null)
        {
            sound.maxDistance = 20;
            sound.minDistance = 2;
            sound.spatialBlend = 1;
        }

        if (ParkingGame.Gameplay.GameManager.Instance != null)
        {
            ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
        }
	}

    private void OnDestroy()
    {
        if (ParkingGame.Gameplay.GameManager.Instance != null)
        {
            ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
        }
    }

    /// <summary>
    /// Returns the strip to fully closed with no running coroutine and a zero count, so state left
    /// from the previous vehicle does not carry over.
    /// </summary>
    private void HandleVehicleLoaded()
    {
        StopCoroutine("StripOpen");
        StopCoroutine("StripClose");
        isVehicle = false;
        isStripCloseRun = false;
        animState = StripAnimState.isClosed;
        strip.localEulerAngles = Vector3.zero;
        collidersInside = 0;
    }

    private void OnTriggerEnter(Collider collider)
	{

        if (collider.gameObject.layer == vehicleLayer || collider.gameObject.layer == trafficCarLayer)
		{
            collidersInside++;
            RunOpenAnim(collider);
		}
	}

    private void RunOpenAnim(Collider collider)
	{
        // Starts opening only from closed or closing, so OnTriggerStay calling this on every
        // physics step does not restart an opening already under way; an entry during closing
        // reverses the strip.
        if (animState == StripAnimState.isClosed || animState == StripAnimState.isClosing)
		{
            // The collider that starts the opening decides whether StripOpen waits for the
            // player's vehicle to slow down.
            if (collider.gameObject.layer == vehicleLayer)
			{
				isVehicle = true;
			}
			else
			{
				isVehicle = false;
			}
            animState = StripAnimState.isOpening;
            StopCoroutine("StripOpen");
            StopCoroutine("StripClose");
            StartCoroutine("StripOpen");
		}
	}

    // Invoke by name can only call a method without parameters.
    private void CloseStrip()
    {
        CloseStrip(false);
    }

    /// <summary>
    /// Acts only while the strip is open or opening, so exits during closing, or after the strip
    /// has closed, do nothing; closeImmediate skips StripClose's two-second wait.
    /// </summary>
    private void CloseStrip(bool closeImmediate = false)
	{
        if (animState == StripAnimState.isOpen || animState == StripAnimState.isOpening)
		{
            isStripCloseRun = true;
            StopCoroutine("StripOpen");
            StopCoroutine("StripClose");
            StartCoroutine("StripClose", closeImmediate);
		}

	}

	private void OnTriggerExit(Collider collider)
	{
        if (collider.gameObject.layer == vehicleLayer || collider.gameObject.layer == trafficCarLayer)
		{
            collidersInside--;
            // Closes once no tracked collider is left inside.
            if (collidersInside <= 0)
                CloseStrip();
		}
	}

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == vehicleLayer || other.gameObject.layer == trafficCarLayer)
        {
            RunOpenAnim(other);
        }
    }


    IEnumerator StripOpen()
	{
        animState = StripAnimState.isOpening;

        // Waits until the player's vehicle slows to 0.22 or below, and gives up after 15 seconds
        // of level time.
        float time1 = Time.timeSinceLevelLoad;
		if(isVehicle)
		{
            while (ParkingGame.Gameplay.GameManager.Instance.Vehicle.Velocity > 0.22f && Time.timeSinceLevelLoad - time1 < 15)
			{
				yield return new WaitForEndOfFrame();
			}

            // If everything left during the wait, the strip is marked open so that CloseStrip
            // accepts the request and closes at once, and the opening loop below does not keep
            // running.
            if (collidersInside <= 0)
            {
                animState = StripAnimState.isOpen;
                CloseStrip(true);
            }
		}

        PlayAudio = true;

        while (animState == StripAnimState.isOpening)
		{
            // The strip rotates only while recording; otherwise the loop waits frame by frame and
            // the strip holds still.
            if (GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Recording)
            {
                strip.localRotation = Quaternion.Slerp(strip.localRotation, Quaternion.Euler(openRot), Time.deltaTime * OPENING_MULTIPLIER);


                // Проверяем достиг ли ворота конечной переменной.
                if (Mathf.Abs(strip.localRotation.eulerAngles.x - openRot.x) < FLOAT_COMPARING_EPSILON &&
                    Mathf.Abs(strip.localRotation.eulerAngles.y - openRot.y) < FLOAT_COMPARING_EPSILON &&
                    Mathf.Abs(strip.localRotation.eulerAngles.z - openRot.z) < FLOAT_COMPARING_EPSILON)
                {
                    animState = StripAnimState.isOpen;
                    // The delayed call runs the parameterless CloseStrip, and that close finishes
                    // only if the trigger is empty after StripClose's own further two-second wait.
                    Invoke("CloseStrip", 2f);

                    PlayAudio = false;
                }
            }

            // Checked on every frame: an empty trigger cuts the opening short and starts an
            // immediate close.
            if (collidersInside <= 0)
            {
                animState = StripAnimState.isOpen;
                CloseStrip(true);
            }

            yield return new WaitForEndOfFrame();
        }

	}

    IEnumerator StripClose(bool closeImmediate = false)
	{
        isStripCloseRun = true;

        if (!closeImmediate)
        {
            // If a vehicle enters during this wait, the count check below skips the closing loop.
            // The code then falls through to mark the strip closed, which lets the next
            // OnTriggerStay start opening again.
            yield return new WaitForSeconds(2);
        }

        if (collidersInside <= 0)
        {
                animState = StripAnimState.isClosing;

                PlayAudio = true;

                while (animState == StripAnimState.isClosing)
                {
                    if (GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Recording)
                    {
                        strip.localRotation = Quaternion.Lerp(strip.localRotation, Quaternion.Euler(closedRot), Time.deltaTime * CLOSING_MULTIPLIER);

                        // Проверяем достиг ли ворота конечной переменной.
                        if (Mathf.Abs(strip.localRotation.eulerAngles.x - closedRot.x) < FLOAT_COMPARING_EPSILON &&
                            Mathf.Abs(strip.localRotation.eulerAngles.y - closedRot.y) < FLOAT_COMPARING_EPSILON &&
                            Mathf.Abs(strip.localRotation.eulerAngles.z - closedRot.z) < FLOAT_COMPARING_EPSILON)
                        {
                            animState = StripAnimState.isClosed;
                        }
                    }
                    yield return new WaitForEndOfFrame();

            }
        }

        // Reached after the closing loop ends or when the count check fails; marking the strip
        // closed lets RunOpenAnim start a new opening.
        animState = StripAnimState.isClosed;

        isStripCloseRun = false;
        PlayAudio = false;
	}

    /// <summary>
    /// Write-only switch for the strip sound: true starts it unless it is already playing, and
    /// false stops it if it is playing; nothing happens when no AudioSource is set.
    /// </summary>
    bool PlayAudio { set {
            if(sound != null)
            {
                if(value)
                {
                    if (!sound.isPlaying)
                        sound.Play();
                }
                else
                {
                    if (sound.isPlaying)
                        sound.Stop();
                }
            }
        }
    }
}
