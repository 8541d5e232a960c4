// Stand-in for NGUI's NGUITools: adding children, destroying and activating objects, and small helpers
// shared by the widgets and layouts.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// A new empty child of parent, at its origin and on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject child = new GameObject("GameObject");
		Attach(parent, child);
		return child;
	}

	/// <summary>
	/// A clone of prefab under parent, at its origin, unrotated, unscaled and on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = Object.Instantiate(prefab) as GameObject;
		Attach(parent, child);
		return child;
	}

	static void Attach(GameObject parent, GameObject child)
	{
		if (parent != null)
		{
			child.transform.parent = parent.transform;
			child.layer = parent.layer;
		}
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Destroys at the end of the frame. A GameObject leaves its parent at once, so layouts that
	/// reposition in the meantime no longer count it.
	/// </summary>
	public static void Destroy(Object target)
	{
		GameObject gameObject = target as GameObject;
		if (gameObject != null)
		{
			gameObject.transform.parent = null;
		}
		if (target != null)
		{
			Object.Destroy(target);
		}
	}

	public static void SetActive(GameObject gameObject, bool state)
	{
		if (gameObject != null)
		{
			gameObject.SetActive(state);
		}
	}

	/// <summary>
	/// The children of parent whose own object is active, in child order.
	/// </summary>
	public static List<Transform> ActiveChildren(Transform parent)
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		return children;
	}

	/// <summary>
	/// Sizes the box collider on the object, if any, to a widget's width and height.
	/// </summary>
	public static void FitCollider(GameObject gameObject, float width, float height)
	{
		BoxCollider box = gameObject.GetComponent<BoxCollider>();
		if (box != null)
		{
			box.size = new Vector3(width, height, box.size.z);
		}
	}
}
