// Stand-in for NGUI's controls: UIButton, UIToggle, UIPopupList, UISlider and UIInput, driven by the
// OnPress, OnDrag and OnClick messages that UICamera sends.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The button whose onClick list is running.
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] private Color normalColor = Color.white;

	/// <summary>
	/// The colour of the button at rest; setting it tints the widget on the same object.
	/// </summary>
	public Color defaultColor
	{
		get { return normalColor; }
		set
		{
			normalColor = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	void OnClick()
	{
		if (!enabled)
		{
			return;
		}
		UIButton previous = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = previous;
	}
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private bool state;

	/// <summary>
	/// Setting a new value runs onChange.
	/// </summary>
	public bool value
	{
		get { return state; }
		set
		{
			if (state == value)
			{
				return;
			}
			state = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private string selection = "";

	/// <summary>
	/// Setting a new value runs onChange.
	/// </summary>
	public string value
	{
		get { return selection; }
		set
		{
			if (selection == value)
			{
				return;
			}
			selection = value;
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>
	/// A click selects the next item, after the last the first.
	/// </summary>
	void OnClick()
	{
		if (enabled && items.Count > 0)
		{
			value = items[(items.IndexOf(selection) + 1) % items.Count];
		}
	}
}

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private float amount;

	/// <summary>
	/// 0 to 1. Setting a new value runs onChange.
	/// </summary>
	public float value
	{
		get { return amount; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (amount == clamped)
			{
				return;
			}
			amount = clamped;
			EventDelegate.Execute(onChange);
		}
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			SetFromTouch();
		}
	}

	void OnDrag(Vector2 delta)
	{
		SetFromTouch();
	}

	/// <summary>
	/// The touch's place along the widget on this object: its left edge is 0, its right edge 1.
	/// </summary>
	void SetFromTouch()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (!enabled || widget == null || widget.width <= 0 || UICamera.currentCamera == null)
		{
			return;
		}
		Vector2 touch = UICamera.lastTouchPosition;
		Vector3 world = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(touch.x, touch.y, 0f));
		Vector3 local = transform.InverseTransformPoint(world);
		value = local.x / widget.width + 0.5f;
	}
}

public class UIInput : MonoBehaviour
{
	// The input that receives typed text, if any.
	public static UIInput selection;

	public UILabel label;
	[SerializeField] private string text = "";

	public string value
	{
		get { return text; }
		set
		{
			text = value ?? "";
			if (label != null)
			{
				label.text = text;
			}
		}
	}

	void OnClick()
	{
		if (enabled)
		{
			selection = this;
		}
	}

	void OnDisable()
	{
		if (selection == this)
		{
			selection = null;
		}
	}

	/// <summary>
	/// While selected, the text typed this frame is appended: a backspace deletes the last
	/// character, a return ends the typing.
	/// </summary>
	void Update()
	{
		if (selection != this || string.IsNullOrEmpty(Input.inputString))
		{
			return;
		}
		string typed = text;
		foreach (char character in Input.inputString)
		{
			if (character == '\b' && typed.Length > 0)
			{
				typed = typed.Substring(0, typed.Length - 1);
			}
			else if (character == '\n' || character == '\r')
			{
				selection = null;
				break;
			}
			else if (character != '\b')
			{
				typed += character;
			}
		}
		value = typed;
	}
}
