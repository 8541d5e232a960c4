using UnityEngine;

/// <summary>
/// Switches between the two portrait orientations only after the device has held the new one for
/// longer than kHoldPositionDuration.
/// </summary>
public class ScreenOrientationController : MonoBehaviour
{
	// private variables
	private DeviceOrientation curOrientation;
	private DeviceOrientation nextOrientation;
	private DeviceOrientation newOrientation;

	private float lastChangeTimeStamp;
	
	// constant
	private const float kHoldPositionDuration = 1.0f;
	// -------------------------------------------
	void Start()
	{
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		curOrientation = Input.deviceOrientation;
	}

	// -------------------------------------------
	void Update()
	{
		newOrientation = Input.deviceOrientation;
		
		// We only care about the two portrait modes for rotating devices
		if (newOrientation != DeviceOrientation.Portrait && 
			newOrientation != DeviceOrientation.PortraitUpsideDown)
		{
			// -1 means no pending change. A landscape, flat or unknown reading cancels the wait, so
			// a return to the candidate starts its clock again.
			nextOrientation = curOrientation;
			lastChangeTimeStamp = -1.0f;
			return;
		}

		// ------------------------------------------------
		// Waiting for the user to settle on an orientation
		if (newOrientation == curOrientation)
		{
			// back to original orientation...ignore that last change
			nextOrientation = newOrientation;
			lastChangeTimeStamp = -1.0f;
		       
		}
		else if (newOrientation != nextOrientation)
		{
			nextOrientation = newOrientation;
			// Records when this candidate first appeared. A different candidate restarts the
			// clock.
			lastChangeTimeStamp = Time.time;
		}
		else if (lastChangeTimeStamp > 0.0f && 
				Time.time - lastChangeTimeStamp > kHoldPositionDuration)
		{
			// Example: the device tips at 3.0 s and is still held at 4.1 s, so the screen turns.
			curOrientation = nextOrientation;
			
			switch(nextOrientation)
			{
				case DeviceOrientation.Portrait:
					Screen.orientation = ScreenOrientation.Portrait;
					break;

				case DeviceOrientation.PortraitUpsideDown:
					Screen.orientation = ScreenOrientation.PortraitUpsideDown;
					break;
			}

			lastChangeTimeStamp = -1.0f;
		}
	}
}
