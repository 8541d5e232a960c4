// Stand-in for UnityEngine's Camera and Screen: perspective and orthographic projection between screen
// pixels and the world, from the camera's transform and the screen's size.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
	}

	public static class Screen
	{
		static ScreenOrientation orientationValue = ScreenOrientation.Portrait;

		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get; set; } = 320f;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }

		/// <summary>
		/// A change is printed, as the screen turning is what the player sees.
		/// </summary>
		public static ScreenOrientation orientation
		{
			get => orientationValue;
			set
			{
				if (orientationValue == value)
					return;
				orientationValue = value;
				EngineHost.Output("Screen orientation: " + value);
			}
		}

		internal static void ResetOrientation() => orientationValue = ScreenOrientation.Portrait;
	}

	/// <summary>
	/// Looks along its transform's forward (+z), x to the right and y up on the screen.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		/// <summary>
		/// The enabled camera tagged MainCamera on an active object.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject candidate in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = candidate.GetComponent<Camera>();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}

		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>
		/// Half the view's height at a distance along forward.
		/// </summary>
		float HalfHeight(float distance) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;

		/// <summary>
		/// The world point at pixel (x, y) and z units along the camera's forward.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float halfHeight = HalfHeight(screen.z);
			float x = (screen.x / Screen.width * 2f - 1f) * halfHeight * aspect;
			float y = (screen.y / Screen.height * 2f - 1f) * halfHeight;
			return transform.position + transform.rotation * new Vector3(x, y, screen.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 viewport) => ScreenToWorldPoint(new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z));

		/// <summary>
		/// The pixel of a world point, with z its distance along the camera's forward.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float halfHeight = HalfHeight(local.z);
			if (halfHeight == 0f)
				return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
			return new Vector3((local.x / (halfHeight * aspect) + 1f) * 0.5f * Screen.width, (local.y / halfHeight + 1f) * 0.5f * Screen.height, local.z);
		}

		/// <summary>
		/// A ray from the near plane through the pixel: from the eye for perspective, along forward for orthographic.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}
}
