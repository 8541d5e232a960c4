/*
 * A radial menu button that turns OnHover, OnPress and OnClick messages into Hover and Click
 * events carrying itself, and greys itself out when disabled.
 */
using UnityEngine;

public class RadialUIButton : MonoBehaviour
{
	public delegate void RadialButtonEvent(RadialUIButton source);
	/// <summary>
	/// Empty delegates as initial handlers let Hover and Click be raised with no null check even
	/// when nothing is subscribed.
	/// </summary>
	public event RadialButtonEvent Hover = delegate{};
	public event RadialButtonEvent Click = delegate{};
	
	
	public bool ButtonEnabled
	{
		get{return buttonEnabled;}
	}

	
	public UIButton buttonInteract;
	public UISprite spriteBG;
	public UISprite spriteIcon;
	
	private bool buttonEnabled = true;
	
	private Color colorEnabledBG = new Color(0.7f, 0.7f, 0.7f, 1f);
	private Color colorDisabledBG = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	private Color colorEnabledIcon = new Color(1f, 1f, 1f, 1f);
	private Color colorDisabledIcon = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	
	private void OnHover(bool isHover)
	{
		if (isHover == true)
		{
			Hover(this);
		}
	}
	
	/// <summary>
	/// A press also raises Hover, so a touch held over the button highlights it.
	/// </summary>
	private void OnPress(bool isPressed)
	{
		if (isPressed == true)
		{
			Hover(this);
		}
	}
	
	private void OnClick()
	{
		if (buttonEnabled == true)
		{
			Click(this);
		}
	}
	
	public void SetEnabled(bool isEnabled)
	{
		if (isEnabled)
		{
			buttonInteract.defaultColor = colorEnabledBG;
			spriteBG.color = colorEnabledBG;
			spriteIcon.color = colorEnabledIcon;
		}
		else
		{
			spriteBG.color = colorDisabledBG;
			spriteIcon.color = colorDisabledIcon;
		}
		
		// With the collider off, raycasts pass the button by; buttonEnabled also stops OnClick
		// from raising Click.
		buttonInteract.GetComponent<Collider>().enabled = isEnabled;
		buttonEnabled = isEnabled;
	}
}
