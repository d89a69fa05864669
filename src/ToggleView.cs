/*
 * Button that cycles the camera through a configured list of views, each a camera type plus a
 * relative position. counter indexes the list and wraps to 0. A press advances it, ChangeCamera
 * jumps to the view matching a position, and a newly loaded vehicle resets it to the first view.
 * The init flag records whether the free camera has been moved, and OnToggled reports the camera
 * type of each view selected.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.IntroCameraAnimation;
using CameraType = ParkingGame.Cameras.CameraType;

public class ToggleView : ButtonCommand {

	[Serializable]
    public struct ViewType
	{
		public CameraType cameraType;
		public RelativeCameraPosition cameraPosition;
		
        public ViewType (CameraType cameraType, RelativeCameraPosition cameraPosition)
		{
			this.cameraType = cameraType;
			this.cameraPosition = cameraPosition;
		}
	}

	public CameraType defaultCamera;
	
	private bool init;
	
	public List<ViewType> views;
	
	private int counter;

	protected override void Awake ()
	{
		base.Awake();
		// Both singletons must already exist when Awake runs, since they are used here without a
		// null check.
		GameManager.Instance.VehicleLoaded += OnVehicleLoaded;
		CameraFreeMove.Instance.CameraMoved+=CameraFreeMove_Instance_CameraMoved;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (GameManager.Instance != null)
		{
			GameManager.Instance.VehicleLoaded -= OnVehicleLoaded;
		}
		if (CameraFreeMove.Instance != null)
		{
			CameraFreeMove.Instance.CameraMoved -= CameraFreeMove_Instance_CameraMoved;
		}
	}


	void OnVehicleLoaded ()
	{
	
		init=false; 
		counter = 0;
		CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);
		// The position is applied only for third-person views, and on load only when no intro
		// camera animation is going to play.
		if(views[counter].cameraType == CameraType.Third)
		{
			if (IntroCameraAnimations.Instance == null || 
				(IntroCameraAnimations.Instance != null && !IntroCameraAnimations.Instance.ShouldShowIntro) ||
				(GameManager.Instance.CurrentLevelSettings != null &&
				!GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim))
			{
				CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);
			}
		}
    
    }

	void CameraFreeMove_Instance_CameraMoved()
	{

		init=true;
	}
	
	public void ChangeCamera ( CameraType cameraType, RelativeCameraPosition cameraPosition ) 
	{
		// If several views share the position, the last match wins; if none matches, counter keeps
		// its previous value.
		for(int i = 0; i < views.Count; i ++){
			if(views[i].cameraPosition == cameraPosition){
				counter = i;
			}
		}
     
		 init = false;
		 CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);
    
		 if(views[counter].cameraType == CameraType.Third)
			CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);

		 if(OnToggled != null){
		 	OnToggled(views[counter].cameraType);
		 }
	}

	public event Action<CameraType> OnToggled;

	protected override void HandlePressed (Button button)
		{
		base.HandlePressed(button);

		if (views.Count == 0)
			return;

		//if first press - init camera parameters
		if (!init ||
			CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Free ||
			CameraSettingsManager.Instance.CurrentCamType == CameraType.Cabin)
			counter ++;

		// The counter stays put only when init is set, the camera is at the Free position and it
		// is not the Cabin camera, so a press after moving the free camera goes back to the
		// current view. Example: with 3 views and counter at 2, a normal press moves it to 3,
		// which wraps to 0.
		init = true;
    
		if (counter >= views.Count)
			counter = 0;
    
		CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);
    
		if(views[counter].cameraType == CameraType.Third)
			CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);

		if(OnToggled != null){
			OnToggled(views[counter].cameraType);
		}
    }
	
}
