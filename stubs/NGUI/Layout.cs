// Stand-in for NGUI's layouts: UIGrid and UITable place their active children, UIScrollView moves its
// content back to the start.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Places the active children in child order from the grid's origin: rightward then down for
	/// Horizontal, downward then right for Vertical, a new line after maxPerLine when it is set.
	/// </summary>
	public void Reposition()
	{
		List<Transform> children = NGUITools.ActiveChildren(transform);
		for (int i = 0; i < children.Count; ++i)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			int column = arrangement == Arrangement.Horizontal ? along : across;
			int row = arrangement == Arrangement.Horizontal ? across : along;
			float z = children[i].localPosition.z;
			children[i].localPosition = new Vector3(column * cellWidth, -row * cellHeight, z);
		}
	}
}

public class UITable : MonoBehaviour
{
	public Vector2 padding;

	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Stacks the active children downward from the table's origin, each taking the height of the
	/// widgets under it plus padding.y.
	/// </summary>
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in NGUITools.ActiveChildren(transform))
		{
			float bottom, top;
			Measure(child, out bottom, out top);
			child.localPosition = new Vector3(0f, y - top, child.localPosition.z);
			y -= top - bottom + padding.y;
		}
	}

	/// <summary>
	/// The vertical extent of the active widgets under a child, in the table's space, relative to
	/// the child's origin.
	/// </summary>
	void Measure(Transform child, out float bottom, out float top)
	{
		bottom = top = 0f;
		bool first = true;
		foreach (UIWidget widget in child.GetComponentsInChildren<UIWidget>())
		{
			for (int corner = 0; corner < 4; ++corner)
			{
				Vector3 point = new Vector3((corner % 2 == 0 ? -0.5f : 0.5f) * widget.width, (corner < 2 ? -0.5f : 0.5f) * widget.height, 0f);
				for (Transform t = widget.transform; t != transform; t = t.parent)
				{
					point = t.localPosition + t.localRotation * new Vector3(point.x * t.localScale.x, point.y * t.localScale.y, point.z * t.localScale.z);
				}
				point -= child.localPosition;
				bottom = first ? point.y : Mathf.Min(bottom, point.y);
				top = first ? point.y : Mathf.Max(top, point.y);
				first = false;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Scrolls the content back to its start.
	/// </summary>
	public void ResetPosition()
	{
		transform.localPosition = Vector3.zero;
	}
}
