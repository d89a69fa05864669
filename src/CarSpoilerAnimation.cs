/*
 * Moves a spoiler between hidden and extended local positions according to the parent Drivetrain's
 * speed. Each frame, Update compares velo with the threshold and starts the SpoilerAnimation
 * coroutine by name. The coroutine records the new extended state at once and eases the transform
 * toward its target. When interruption is allowed, a running animation is stopped and replaced;
 * otherwise a new one starts only after the current one ends.
 */
using UnityEngine;
using System.Collections;

public class CarSpoilerAnimation : MonoBehaviour {
	
	public float extendSpilerAtVelo = 5.0f;
	public float extensionSpeed = 2.0f;

	public bool allowAnimationInteruption = true;
	public bool isInitialyExtended = false;

	public Vector3 extendedLocalPosition = Vector3.zero;
	public Vector3 hiddenLocalPosition = Vector3.zero;

	private Transform spoilerTransform;
	private Drivetrain drivetrain;
	private bool isAnimating = false;
	private bool isExtended = false;
	
	void Start () {
		spoilerTransform = GetComponent<Transform>();
		drivetrain = GetComponentInParent<Drivetrain>();

		isAnimating = false;
		isExtended = isInitialyExtended;

		spoilerTransform.localPosition = isExtended ? extendedLocalPosition : hiddenLocalPosition;
	}

	void Update () {
		if(drivetrain == null) return;
		
		// A speed exactly equal to extendSpilerAtVelo counts as fast, so the spoiler extends at
		// that speed.
		if(drivetrain.velo >= extendSpilerAtVelo)
		{
			if(!isExtended)
			{
				if(allowAnimationInteruption)
				{
					StopCoroutine("SpoilerAnimation");
					StartCoroutine("SpoilerAnimation", true);
				}
				else
				{
					if(!isAnimating)
					{
						StartCoroutine("SpoilerAnimation", true);
					}
				}
			}
		}
		else
		{
			if(isExtended)
			{
				if(allowAnimationInteruption)
				{
					StopCoroutine("SpoilerAnimation");
					StartCoroutine("SpoilerAnimation", false);
				}
				else
				{
					if(!isAnimating)
					{
						StartCoroutine("SpoilerAnimation", false);
					}
				}
			}
		}		
	}
	
	private IEnumerator SpoilerAnimation(bool extend)
	{
		Vector3 targetLocalPosition = extend ? extendedLocalPosition : hiddenLocalPosition;
		
		isAnimating = true;
		// Set before the spoiler moves, so Update sees the new state and stops restarting the same
		// direction on each frame.
		isExtended = extend;
		
		while(spoilerTransform.localPosition != targetLocalPosition)
		{
			spoilerTransform.localPosition = Vector3.Lerp(spoilerTransform.localPosition, targetLocalPosition, Time.deltaTime * extensionSpeed);
			yield return new WaitForEndOfFrame();
		}
		
		isAnimating = false;
	}
}
