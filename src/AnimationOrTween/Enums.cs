using UnityEngine;

/// <summary>
/// Trigger enum determines when the animation should begin.
/// </summary>

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,		// OnMouseUpAsButton() is called
		OnHover,		// OnHover(isOver = true/false) is called
		OnPress,		// OnPress(pressed = true/false) is called
		OnHoverTrue,	// OnHover(isOver = true) is called
		OnHoverFalse,	// OnHover(isOver = false) is called
		OnPressTrue,	// OnPress(pressed = true) is called
		OnPressFalse,	// OnPress(pressed = false) is called
		OnActivate,		// OnActivate(active = true/false) ia called
		OnActivateTrue,	// OnActivate(active = true) ia called
		OnActivateFalse,// OnActivate(active = false) ia called
		OnDoubleClick,	// Double-click is detected
		OnSelect,		// OnSelect(selected = true/false) is called
		OnSelectTrue,	// OnSelect(selected = true) is called
		OnSelectFalse,	// OnSelect(selected = false) is called
	}

	/// <summary>
	/// What to do if the tween is disabled when it is activated.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,			// Don't do anything. The event will fail if the target game object is disabled.
		EnableThenPlay,		// Enable the target object and tween. Works only if the object has access to the tween.
		IgnoreDisabledState // Don't take the disabled state in account (animation will still play if the behavior is disabled).
	}

	/// <summary>
	/// What to do if the tween is active when trying to disable it.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// These values are meant to line up with Direction, so DisableAfterForward is 1 and
		/// DisableAfterReverse is -1 and can be compared with it.
		/// </summary>
		DoNotDisable,
		DisableAfterForward,
		DisableAfterReverse = -1
	}

	/// <summary>
	/// Direction indicates whether the animation is currently playing.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction, and 0 means toggle whatever direction is current.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
