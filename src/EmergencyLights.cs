/*
 * Flashes the vehicle's child lens flares and plays an optional looping siren. Start registers
 * this component as the static Instance, finds CarCameras, seeds each flare's brightness from the
 * chosen mode and creates the siren source. While the switch is on and the mode animates,
 * FixedUpdate ramps each light between 0 and maxLightBrightness and scales the shown value by
 * camera distance. Switching on or changing the mode rebuilds the light list, so the pattern
 * restarts.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EmergencyLights : MonoBehaviour {

	public enum EmergencyLightMode
	{
		None,
		LinearIncrease,
		LinearDecrease,
		SquaredIncrease,
		SquaredDecrease,
		Sinusoid,
		Cosinusoid,
		AlwaysOn
	};

	private class EmergencyLight
	{

		public LensFlare light;
		public float unscaledBrightness;
		/// <summary>
		/// When true, FixedUpdate raises the brightness, and when false it lowers it; the flag
		/// flips at either end of the range.
		/// </summary>
		public bool isFading;

		public EmergencyLight(LensFlare flare, float brightness, bool fading)
		{
			light = flare;
			unscaledBrightness = brightness;
			isFading = fading;
		}

		public EmergencyLight(LensFlare flare, bool fading)
		{
			light = flare;
			unscaledBrightness = light.brightness;
			isFading = fading;
		}


	}

	private static EmergencyLights _instance;

	public static EmergencyLights Instance {
		get {
			return _instance;
		}
	}


	private List<EmergencyLight> lights = new List<EmergencyLight>();
	public EmergencyLightMode lightsMode;
	public float flashSpeed;
	public float maxLightBrightness;

	[Range(0,1)] public float sirenVolume = 0.45f;
	
	private CarCameras cam;
	private float lastUsedDistance;
	public bool emergencyLightsSwitch;
	public AudioClip sirenSound;

	private AudioSource siren;

	void Start () {
		// Instance is set only here, so it stays null until an EmergencyLights has started, and
		// the last one to start replaces it.
		_instance = this;
		// Must run before InitLights, which reads cam.distanceMin and cam.distance.
		cam = FindObjectOfType<CarCameras>();
		InitLights();
		InitSirens();
	}
	
	void FixedUpdate() {
		// AlwaysOn and None are skipped, so their flares keep the brightness InitLights gave them
		// and are not rescaled when the camera distance changes later.
		if(lightsMode != EmergencyLightMode.AlwaysOn && lightsMode != EmergencyLightMode.None && emergencyLightsSwitch)
		{
			for(int i = 0; i < lights.Count; i++)
			{
				float brightness = lights[i].unscaledBrightness;
				brightness += lights[i].isFading? Time.fixedDeltaTime * flashSpeed : - Time.fixedDeltaTime * flashSpeed;
				brightness = Mathf.Clamp(brightness, 0, maxLightBrightness);
				// Example with max 1, speed 2 and a 0.02 s step: a rising 0.98 becomes 1.02, is
				// clamped to 1 and flips direction, so the next step falls to 0.96.
				if(brightness <= 0 || brightness >= maxLightBrightness)
				{
					lights[i].isFading = !lights[i].isFading;
				}
				lights[i].unscaledBrightness = brightness;
				// Scaling by distanceMin / distance shows the full unscaled brightness at the
				// minimum camera distance; at twice that distance, a brightness of 1 shows as 0.5.
				lights[i].light.brightness = cam.distanceMin * brightness / cam.distance;

			}

		}
	}

	void InitLights()
	{
		lights.Clear();
		LensFlare[] flares = GetComponentsInChildren<LensFlare>();
		for(int i = 0; i < flares.Length; i++)
		{
			float brightness = emergencyLightsSwitch? GetBrightnessValue(i, lightsMode, flares.Length) : 0;
			// Every light starts rising; a light seeded at maxLightBrightness flips to falling on
			// the first FixedUpdate.
			bool startFading = true;
			flares[i].brightness = cam.distanceMin * brightness / cam.distance;
			lights.Add(new EmergencyLight(flares[i], brightness, startFading));
		}
	}

	void InitSirens()
	{
		if(sirenSound != null)
		{
			siren = gameObject.AddComponent<AudioSource>();
			siren.clip = sirenSound;
			siren.minDistance = 25;
			siren.maxDistance = 50;
			siren.loop = true;
			siren.volume = sirenVolume;
			
			if(emergencyLightsSwitch)
			{
				siren.Play();
			}
			else
			{
				siren.Stop();
			}
		}
	}

	public void ChangeLightsMode(EmergencyLightMode mode)
	{
		lightsMode = mode;
		InitLights();
	}

	public void SwitchEmergencyLights()
	{
		SwitchEmergencyLights(!emergencyLightsSwitch);
	}

	public void SwitchEmergencyLights(bool lightsOn)
	{
		emergencyLightsSwitch = lightsOn;
		// Switching on re-seeds the brightness from the mode; switching off zeroes both values,
		// and FixedUpdate skips its work while the switch is off, so the flares stay dark.
		if(emergencyLightsSwitch)
		{
			InitLights();
			if(siren != null)
				siren.Play();
		}
		else
		{
			for(int i = 0; i < lights.Count; i++)
			{
				lights[i].unscaledBrightness = 0;
				lights[i].light.brightness = 0;
			}
			if(siren != null)
				siren.Stop();
		}
	}

	float GetBrightnessValue(int index, EmergencyLightMode mode, int lightsCount = 1)
	{
		switch(mode)
		{
		// Example with 4 lights and max 1: LinearIncrease gives 0, 0.25, 0.5, 0.75, and
		// LinearDecrease gives 1, 0.75, 0.5, 0.25.
		case EmergencyLightMode.LinearIncrease:
			return maxLightBrightness / lightsCount * index;
		case EmergencyLightMode.LinearDecrease:
			return -maxLightBrightness / lightsCount * index + maxLightBrightness;
		case EmergencyLightMode.SquaredIncrease:
			// Parabola equal to max at index 0 and at lightsCount, with its zero at lightsCount/2;
			// with 4 lights and max 1, A = 0.25 and B = -1, giving 1, 0.25, 0, 0.25.
			float paramY = lightsCount / 2f;
			float parabolaA = -maxLightBrightness / (paramY * paramY - lightsCount * paramY);
			float parabolaB = -parabolaA * lightsCount;
			float parabolaC =  maxLightBrightness;
			return parabolaA * index * index + parabolaB * index + parabolaC;
		case EmergencyLightMode.SquaredDecrease:
			// The mirror image of SquaredIncrease: zero at both ends and max in the middle; with 4
			// lights and max 1, A = -0.25 and B = 1, giving 0, 0.75, 1, 0.75.
			float parY = lightsCount / 2f;
			float prA = maxLightBrightness / (parY * (parY - lightsCount));
			float prB = -prA * lightsCount;
			return prA * index * index + prB * index;
		case EmergencyLightMode.Sinusoid:
			// Alternates by index, so neighbouring lights start in opposite phase: even indices at
			// 0 and odd ones at max, the reverse of Cosinusoid.
			return (index % 2 == 0)? 0 : maxLightBrightness;
		case EmergencyLightMode.Cosinusoid:
			return (index % 2 == 0)? maxLightBrightness : 0;
		case EmergencyLightMode.AlwaysOn:
			return maxLightBrightness;
		default:
			return 0;
		}
	}
}
