using UnityEngine;
public class MyUnityHelpers  
	{
		#region Gameobject helpers
		/// <summary>
		/// Sets the active state of all children of parent object to desired setting.
		/// </summary>
		public static void SetChildrenActive(GameObject parentObj, bool isActive)
		{
			// Only direct children are toggled. Deeper descendants keep their own active flag.
			int childCount = parentObj.transform.childCount;
			for (int childIdx = 0; childIdx < childCount; childIdx++)
			{
				parentObj.transform.GetChild(childIdx).gameObject.SetActive(isActive);
			}
		}
		#endregion // Gameobject Helpers
	}
