using UnityEngine;

namespace lanvorioFX
{
	/// <summary>
	/// Reads the device's acceleration once a frame, so every check in that frame sees the same
	/// value.
	/// </summary>
	public static class AccelerationHelper
	{
		private static Vector3 acceleration;

		public static Vector3 Acceleration
		{
			get { return acceleration; }
		}

		public static void OnUpdate()
		{
			acceleration = Input.acceleration;
		}
	}
}
