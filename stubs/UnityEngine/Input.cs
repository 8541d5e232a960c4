// Stand-in for UnityEngine's Input, Touch and the input enums: what the host sets (touches, keys, device
// acceleration and orientation, typed text) read by the scripts, with the mouse simulated from the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Menu = 319,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public enum DeviceOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] touchList = new Touch[0];
		static Vector3 lastMousePosition;
		static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>
		/// The touches on the screen; they stay until the host changes them.
		/// </summary>
		public static Touch[] touches
		{
			get => touchList;
			set => touchList = value ?? new Touch[0];
		}

		public static Touch GetTouch(int index) => touchList[index];
		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }
		public static string inputString { get; set; } = "";
		public static bool compensateSensors { get; set; }

		/// <summary>
		/// GetKeyDown(key) is true during the next Step only.
		/// </summary>
		public static void PressKey(KeyCode key) => keysPressed.Add(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		/// <summary>
		/// The first touch's position, kept after it ends.
		/// </summary>
		public static Vector3 mousePosition
		{
			get
			{
				if (touchList.Length > 0)
					lastMousePosition = touchList[0].position;
				return lastMousePosition;
			}
		}

		static bool FirstTouchIn(int button, params TouchPhase[] phases) => button == 0 && touchList.Length > 0 && System.Array.IndexOf(phases, touchList[0].phase) >= 0;
		public static bool GetMouseButtonDown(int button) => FirstTouchIn(button, TouchPhase.Began);
		public static bool GetMouseButton(int button) => FirstTouchIn(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary);
		public static bool GetMouseButtonUp(int button) => FirstTouchIn(button, TouchPhase.Ended, TouchPhase.Canceled);

		internal static void BeginFrame()
		{
			HashSet<KeyCode> pressed = keysDown;
			keysDown = keysPressed;
			keysPressed = pressed;
			keysPressed.Clear();
		}

		internal static void Clear()
		{
			touchList = new Touch[0];
			lastMousePosition = Vector3.zero;
			keysPressed.Clear();
			keysDown.Clear();
			acceleration = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
			inputString = "";
			compensateSensors = false;
		}
	}
}
