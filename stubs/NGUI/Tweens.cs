// Stand-in for NGUI's tweens: UITweener moves a value from `from` to `to` over game time; TweenPosition,
// TweenScale, TweenRotation, TweenColor and TweenAlpha apply it to their object.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	// Gets the callWhenFinished message when a play ends.
	public GameObject eventReceiver;
	public string callWhenFinished;

	[SerializeField] private float factor;
	[SerializeField] private int direction = 1;
	private int lastAdvancedFrame = -1;

	/// <summary>
	/// Where the play stands, 0 (from) to 1 (to).
	/// </summary>
	public float tweenFactor
	{
		get { return factor; }
		set { factor = Mathf.Clamp01(value); }
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>
	/// Enables the tween, playing toward `to` when forward and toward `from` otherwise.
	/// </summary>
	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		enabled = true;
	}

	/// <summary>
	/// Puts the factor at the start of the current direction and applies it.
	/// </summary>
	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0f : 1f;
		Apply(factor);
	}

	/// <summary>
	/// Advances by Time.deltaTime at most once a frame, however often it is called, and applies
	/// the value. At the end of the play the tween disables itself and tells eventReceiver.
	/// </summary>
	public void Update()
	{
		if (lastAdvancedFrame != Time.frameCount)
		{
			lastAdvancedFrame = Time.frameCount;
			float step = duration > 0f ? Time.deltaTime / duration : 1f;
			factor = Mathf.Clamp01(factor + direction * step);
		}
		Apply(factor);

		if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Sets the target to the value at this factor (linear).
	/// </summary>
	protected abstract void Apply(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void Apply(float factor)
	{
		value = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void Apply(float factor)
	{
		value = Vector3.Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener
{
	/// <summary>
	/// Euler angles; the angles themselves are interpolated, so 0 to 360 makes a full turn.
	/// </summary>
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void Apply(float factor)
	{
		value = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// The colour of the widget on the same object.
	/// </summary>
	public Color value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : from;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	protected override void Apply(float factor)
	{
		value = Color.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>
	/// The alpha of the widget on the same object, else of its panel.
	/// </summary>
	public float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			UIPanel panel = GetComponent<UIPanel>();
			return widget != null ? widget.alpha : panel != null ? panel.alpha : from;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			UIPanel panel = GetComponent<UIPanel>();
			if (widget != null)
			{
				widget.alpha = value;
			}
			else if (panel != null)
			{
				panel.alpha = value;
			}
		}
	}

	protected override void Apply(float factor)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}

/// <summary>
/// Only holds its ends: no scene object plays one.
/// </summary>
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void Apply(float factor)
	{
	}
}
