/*
 * Brightens a brake-light lens flare while the brake key is held and fades it when the key is
 * released, scaled by camera distance. Every instance shares one CarCameras lookup and one
 * CarController lookup through static fields. SwitchFlares events toggle between this automatic
 * mode and a fixed brightness passed by the event.
 */
using UnityEngine;

public class StopFlareBrightnessDistance : MonoBehaviour {
	
	private LensFlare flare;
	
	private float startBrightness;
	private float normalizedIntensity;
	private float lastRealTime;

	private static CarCameras cam;
	private static CarController controller;

	private bool cameraIsSet;


	[SerializeField] private FlareState _state;

	void Start () {
		flare = GetComponent<LensFlare>();
		startBrightness = flare.brightness;
		flare.fadeSpeed = 5f;
		
		if(cam == null)
		{
			cam = FindObjectOfType<CarCameras>();
		}
		if(controller == null)
		{
			controller = FindObjectOfType<CarController>();
		}

		if(SwitchLensFlaresButton.Instance != null)
		{
			SwitchLensFlaresButton.Instance.SwitchFlares += OnSwitchFlares;
		}
	}
	
	void OnDestroy ()
	{
		if(SwitchLensFlaresButton.Instance != null)
		{
			SwitchLensFlaresButton.Instance.SwitchFlares -= OnSwitchFlares;
		}
	}

	void Update () 
	{

		if(_state == FlareState.ByValue) return;

		if(cam == null || controller == null)
		{
			// A missing camera or controller turns the component off, so Update stops running for
			// it.
			enabled = false;
			return;
		}

		// A full ramp takes 0.1 s of real time, so a 0.05 s frame moves the intensity by 0.5;
		// lastRealTime starts at 0, so the first frame's factor is large and snaps the intensity
		// to 0 or 1.
		float differenceFactor = (Time.realtimeSinceStartup - lastRealTime) / .1f;
		if (controller.brakeKey)
		{
			normalizedIntensity = Mathf.Clamp(normalizedIntensity + differenceFactor, 0, 1);
		}
		else
		{
			normalizedIntensity = Mathf.Clamp(normalizedIntensity - differenceFactor, 0, 1);
		}
		
		flare.brightness = cam.distanceMin * startBrightness * normalizedIntensity / cam.distance;
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	void OnSwitchFlares (float brightness)
	{	
		_state = _state == FlareState.ByValue ? FlareState.Automatic : FlareState.ByValue;
		if (_state == FlareState.ByValue) {
			flare.brightness = brightness;
		}
	}
}
