/*
 * Scales a lens flare's brightness with camera distance until a global flare switch puts it into a
 * fixed-value state. Every instance shares one CarCameras lookup through a static field. Each
 * SwitchFlares event toggles between automatic scaling in Update and the brightness value the
 * event passes.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class FlareBrightnessDistance : MonoBehaviour {
	
	public LensFlare flare;
	
	private float startBrightness;

	private static CarCameras cam;

	private bool cameraIsSet;

	[SerializeField]
	private FlareState _state;

	void Start () {
		flare = GetComponent<LensFlare>();
		startBrightness = flare.brightness;
		flare.fadeSpeed = 5f;

		if (cam == null) {
			cam = FindObjectOfType<CarCameras> ();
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
		if(_state == FlareState.Automatic)
		{
			// Example: distanceMin 2, distance 8 and a starting brightness of 1 give 0.25.
			flare.brightness = cam.distanceMin * startBrightness / cam.distance;
		}
	}	

	void OnSwitchFlares (float brightness)
	{
		_state = _state == FlareState.ByValue ? FlareState.Automatic : FlareState.ByValue;
		if (_state == FlareState.ByValue) {
			flare.brightness = brightness;
		}
	}
}
