// Stand-in for NGUI's UICamera: on the UI camera's object, turns touches into OnPress, OnDrag and OnClick
// messages to the object whose collider lies under the touch, or to fallThrough.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Receives the events of touches that hit no collider.
	public static GameObject fallThrough;
	public static Vector2 lastTouchPosition;
	// The camera whose event is being sent.
	public static Camera currentCamera;

	// When set, the mouse (on a phone, the first touch) drives the events instead of the touches.
	public bool useMouse = true;
	// A touch that moves this far in pixels is a drag and gives no click.
	public float touchDragThreshold = 30f;
	public int eventReceiverMask = 1 << 10;

	private const int kMouseID = -1;

	private class Press
	{
		public GameObject target;
		public Vector2 start;
		public Vector2 last;
		public bool dragged;
	}

	private Dictionary<int, Press> presses = new Dictionary<int, Press>();

	void Update()
	{
		if (useMouse)
		{
			Vector2 mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			if (Input.GetMouseButtonDown(0))
			{
				Process(kMouseID, TouchPhase.Began, mouse);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				Process(kMouseID, TouchPhase.Ended, mouse);
			}
			else if (Input.GetMouseButton(0))
			{
				Process(kMouseID, TouchPhase.Moved, mouse);
			}
			return;
		}
		foreach (Touch touch in Input.touches)
		{
			Process(touch.fingerId, touch.phase, touch.position);
		}
	}

	void Process(int id, TouchPhase phase, Vector2 position)
	{
		Camera uiCamera = GetComponent<Camera>();
		currentCamera = uiCamera;
		lastTouchPosition = position;
		Press press;
		presses.TryGetValue(id, out press);

		if (phase == TouchPhase.Began)
		{
			if (press != null)
			{
				return;
			}
			press = new Press { target = ObjectUnder(uiCamera, position), start = position, last = position };
			presses[id] = press;
			if (press.target != null)
			{
				press.target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (press == null)
		{
			return;
		}
		else if (phase == TouchPhase.Moved)
		{
			if (position == press.last)
			{
				return;
			}
			Vector2 delta = position - press.last;
			press.last = position;
			if ((position - press.start).magnitude > touchDragThreshold)
			{
				press.dragged = true;
			}
			if (press.target != null)
			{
				press.target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
		{
			presses.Remove(id);
			if (press.target == null)
			{
				return;
			}
			press.target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (phase == TouchPhase.Ended && !press.dragged && (position - press.start).magnitude <= touchDragThreshold
				&& press.target != null && ObjectUnder(uiCamera, position) == press.target)
			{
				press.target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// The nearest object with a collider on the event layers under the screen point, else
	/// fallThrough.
	/// </summary>
	GameObject ObjectUnder(Camera uiCamera, Vector2 position)
	{
		RaycastHit hit;
		Ray ray = uiCamera.ScreenPointToRay(new Vector3(position.x, position.y, 0f));
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, eventReceiverMask))
		{
			return hit.collider.gameObject;
		}
		return fallThrough;
	}
}
