/*
 * Immutable pairing of a camera type with a relative camera position, fixed in the constructor and
 * read back through getter-only properties, plus a nested KeyC enumeration.
 */
using System;
using ParkingGame.Cameras;

public class CameraTypes 
{

	private RelativeCameraPosition currentPosition;
	private CameraType currentType;
	

	public CameraTypes (RelativeCameraPosition position, CameraType type)
	{
		currentPosition=position;
		currentType=type;
	}

	public CameraType Type{
		get { return currentType; }

	}
	
	public RelativeCameraPosition Position
	{
		get { return currentPosition; }

	}


	public enum KeyC{  Back = 0, Outside = 1, Center = 2, Front = 3, Right = 4, Left = 5 }


}
