using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Context menu that opens at spawnScreenCoords, scales in, and routes raycast touches on layer 10
/// to its RadialUIButtons. It is only interactive between MenuAppeared and CloseMenu.
/// </summary>
public class RadialMenuController : MenuBase
{
	private const float kPhoneScale = 1f;
	private const float kTabletScale = 0.8f;
	
	public GameObject parentBGSpin;
	public UILabel textFunction;
	
	public TweenPosition tweenPosition;
	public TweenScale tweenScale;
	public TweenRotation tweenActiveRotation; 
	
	public MenuController menuMain;
	public MenuPresetManager menuPresets;
	public DieEditDialog menuDieEdit;
	
	public GameObject menuBGCollider;
	
	public Vector3 spawnScreenCoords;
	public RadialUIButton buttonRoll;
	public RadialUIButton buttonDieEdit;
	public RadialUIButton buttonMenu;
	public RadialUIButton buttonDelete;
	public RadialUIButton buttonPreset;
	public RadialUIButton buttonZoom;
	public RadialUIButton buttonNothing;
	
	private List<RadialUIButton> menuButtons = new List<RadialUIButton>();
	private Vector3 menuDefaultPos;
	
	private DiceController mainController;
	private RadialUIButton lastSelected;
	private Camera uiCamera;
	private bool isVisible;
	
	private GameObject currentSelectedButton;
	
	/// <summary>
	/// The tablet scale of 0.8 shrinks both the open tween target and the on-screen margin used in
	/// MoveMenuToPosition.
	/// </summary>
	private float curDeviceUIScale = kPhoneScale;
	/// <summary>
	/// This is the half-extent of the menu in parent-local units before scaling. On tablets the
	/// clamp margin is 230 * 0.8 = 184.
	/// </summary>
	private const float sizeOffset = 230f;
	/// <summary>
	/// Layer mask for layer 10 only, so touch raycasts hit radial buttons and nothing else.
	/// </summary>
	private int radialUI = DiceController.kUILayerMask;
	/// <summary>
	/// Near-zero rather than zero scale, so the tween has a start point and the transform never
	/// collapses to a degenerate zero scale.
	/// </summary>
	private Vector3 v3ShrinkSize = new Vector3(0.01f, 0.01f, 0.01f);
	
	private void Awake()
	{
		if (DiceController.ScreenType == DiceController.DeviceType.Tablet)
		{
			curDeviceUIScale = kTabletScale;
		}
		
		// Remembered so HideMenu can put the menu back where it started in the scene.
		menuDefaultPos = this.transform.position;
		
		mainController = GameObject.FindGameObjectWithTag(DiceController.kTag).GetComponent<DiceController>();
		// The scale tween calls MenuAppeared and MenuGone on this object through callWhenFinished,
		// so the receiver must be set before the first ShowMenu.
		tweenScale.eventReceiver = gameObject;
		
		// The order does not matter. The list only drives event subscription, and buttonNothing is
		// included so dragging onto it clears the label.
		menuButtons.Add(buttonRoll);
		menuButtons.Add(buttonDieEdit);
		menuButtons.Add(buttonMenu);
		menuButtons.Add(buttonDelete);
		menuButtons.Add(buttonPreset);
		menuButtons.Add(buttonZoom);
		menuButtons.Add(buttonNothing);
	}
	
	
	/// <summary>
	/// Input is polled by hand so a drag from the touch-down point across buttons highlights them.
	/// Nothing here runs until the open tween finishes and sets isVisible.
	/// </summary>
	private void Update()
	{
		if (isVisible == true)
		{
			if ((Input.GetKeyDown(KeyCode.Escape) == true) || (Input.GetKeyDown(KeyCode.Menu) == true))
			{
				CloseMenu();
			}
			
			if (Input.GetMouseButton(0))
			{
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, radialUI))
				{
					// The finger moved onto a different button, so release the old one before
					// pressing the new one so that only one button shows as pressed.
					if ((currentSelectedButton != null) && (currentSelectedButton.gameObject != hit.collider.gameObject))
					{
	                    currentSelectedButton.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	                    currentSelectedButton = hit.collider.gameObject;
						currentSelectedButton.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						currentSelectedButton = hit.collider.gameObject;
						currentSelectedButton.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					// The drag has left every button, so release the last one and let the hover
					// label fall back.
					if (currentSelectedButton != null)
					{
						currentSelectedButton.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
						currentSelectedButton = null;
					}
				}
				
				if (currentSelectedButton != null)
				{
					HoverRadialMenuButton(currentSelectedButton.GetComponent<RadialUIButton>());
				}
				else
				{
					HoverRadialMenuButton(null);
				}
			}
			
			// Lifting over a button fires its click even if the press began elsewhere. Lifting
			// over empty space closes the menu.
			if (Input.GetMouseButtonUp(0))
			{
	            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
	            RaycastHit hit;
	            if (Physics.Raycast(ray, out hit, Mathf.Infinity, radialUI))
	            {
	                if ((currentSelectedButton != null) && (currentSelectedButton.gameObject != hit.collider.gameObject))
	                {
	                    currentSelectedButton.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	                    currentSelectedButton = hit.collider.gameObject;
	                    currentSelectedButton.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	                    currentSelectedButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	                }
	                else
	                {
	                    currentSelectedButton = hit.collider.gameObject;
	                    currentSelectedButton.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	                    currentSelectedButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	                }
	            }
	            else
	            {
	                CloseMenu();
	            }
			}
		}
	}
	
	
	/// <summary>
	/// Helper function for GUI to trigger the roll of dice.
	/// </summary>
	protected void RollDiceSelection()
	{
		// Every action handler checks isVisible, so clicks that arrive during the open or close
		// tween are ignored.
		if (isVisible == false)
		{
			return;
		}
		
		mainController.RollDice();
		CloseMenu();
	}
	
	/// <summary>
	/// Helper function for GUI to trigger deletion of selected dice.
	/// </summary>
	protected void DeleteSelection()
	{
		if (isVisible == false)
		{
			return;
		}
		
		mainController.DeleteDice();
		CloseMenu();
	}
	
	/// <summary>
	/// Helper function for GUI to trigger selecting a single die side for the entire group
	/// </summary>
	protected void SelectSide()
	{
		if (isVisible == false)
		{
			return;
		}
		// Unlike roll, delete and zoom, this swaps in another menu instead of closing, so no close
		// tween is played here.
		ReplaceMenuInStack(menuDieEdit);
	}
	
	
	/// <summary>
	/// Helper function for GUI to switch camera on/off a currently active item
	/// </summary>
	protected void ZoomToggleSelected()
	{
		if (isVisible == false)
		{
			return;
		}
		
		if (mainController.IsZoomedIn())
		{
			mainController.ZoomOut();
		}
		else
		{
			mainController.ZoomIn();
		}
		
		CloseMenu();
	}
	
	
	protected void MainMenuSelection()
	{
		if (isVisible == false)
		{
			return;
		}
		
		ReplaceMenuInStack(menuMain);
	}
	
	
	protected void PresetSelection()
	{
		if (isVisible == false)
		{
			return;
		}
		
		ReplaceMenuInStack(menuPresets);
	}
	
	
	/// <summary>
	/// Wrapper to open this menu.
	/// </summary>
	/// <param name="uiCamera">UI camera instance associated with the stack requesting this action</param>
	public override void ShowMenu(Camera uiCamera)
	{
		// Stored before anything else because Update and MoveMenuToPosition use uiCamera for
		// raycasts and coordinate conversion.
		this.uiCamera = uiCamera;
		base.ShowMenu(uiCamera);
		// The tween is stopped before from and to are rewritten, so an unfinished close animation
		// cannot finish with the old callback.
		tweenScale.enabled = false;
		
		tweenScale.from = v3ShrinkSize;
		tweenScale.to = new Vector3(curDeviceUIScale, curDeviceUIScale, curDeviceUIScale);
		tweenScale.callWhenFinished = "MenuAppeared";
		FENVIBEXTools.ResetPlayForward(tweenScale);
		
		textFunction.text = string.Empty;
		menuBGCollider.SetActive(true);
		// Roll and delete depend on dice being present. Zoom stays usable without dice only if
		// already zoomed in, so the player can zoom back out.
		if (mainController.HasRollingDice())
		{
			buttonZoom.SetEnabled(true);
			buttonDelete.SetEnabled(true);
			buttonRoll.SetEnabled(true);
		}
		else
		{
			if (mainController.IsZoomedIn())
			{
				buttonZoom.SetEnabled(true);
			}
			else
			{
				buttonZoom.SetEnabled(false);
			}
			buttonDelete.SetEnabled(false);
			buttonRoll.SetEnabled(false);
		}
		
		if (mainController.HasSelectedDiceOfOneType())
		{
			buttonDieEdit.SetEnabled(true);
		}
		else
		{
			buttonDieEdit.SetEnabled(false);
		}
		
		if (ApplicationSettings.Instance.CurrentDice.Count > 0 ||
			ApplicationSettings.Instance.Presets.Count > 0
			)
		{
			buttonPreset.SetEnabled(true);
		}
		else
		{
			buttonPreset.SetEnabled(false);
		}
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Appear);
		
		// Open near the position the menu was activated
		MoveMenuToPosition(spawnScreenCoords);
		
		tweenActiveRotation.enabled = true;
		
		// Reset so the first hover after opening is never swallowed by the toSelect ==
		// lastSelected check.
		lastSelected = buttonNothing;
	}
	
	
	/// <summary>
	/// Forces this menu to be invisisble. This should only be used for special
	/// transitional cases and not for closing windows in general.
	/// </summary>
	public override void HideMenu()
	{
		// Unlike CloseMenu, this drops state at once with no tween and no MenuGone callback, so
		// UnRegisterEvents is not called here.
		currentSelectedButton = null;
		
		this.transform.position = menuDefaultPos;
		isVisible = false;
		tweenActiveRotation.enabled = false;
		tweenPosition.enabled = false;
		tweenScale.enabled = false;
		tweenScale.gameObject.transform.localScale = v3ShrinkSize;
		
		base.HideMenu();
	}
	
	
	/// <summary>
	/// Shuts down the current menu stack. This might cause a chain of menus
	/// to close as well if there are linked menu objects below this one in
	/// the application's menu stack.
	/// </summary>
	public override void CloseMenu()
	{
		// The visibility guard makes repeated close requests, such as Escape and a tap outside in
		// the same frame, play the shrink only once.
		if (isVisible == false)
		{
			return;
		}
		
		isVisible = false;
		menuBGCollider.SetActive(false);
		tweenActiveRotation.enabled = false;
		tweenScale.enabled = false;
		// The shrink starts from the current scale, so closing during the open animation does not
		// jump in size.
		tweenScale.from = tweenScale.gameObject.transform.localScale;
		tweenScale.to = v3ShrinkSize;
		tweenScale.callWhenFinished = "MenuGone";
		FENVIBEXTools.ResetPlayForward(tweenScale);
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Disappear);

		lastSelected = buttonNothing;
	}
	
	
	protected void RegisterEvents()
	{
		// Unsubscribe first, so repeated MenuAppeared calls never attach a handler twice and fire
		// each click more than once.
		UnRegisterEvents();
		
		foreach (RadialUIButton button in menuButtons)
		{
			button.Hover += this.HoverRadialMenuButton;
			button.Click += this.ExecuteFunctionForButton;
		}
	}
	
	protected void UnRegisterEvents()
	{
		foreach (RadialUIButton button in menuButtons)
		{
			button.Hover -= this.HoverRadialMenuButton;
			button.Click -= this.ExecuteFunctionForButton;
		}
	}
	
	private void HoverRadialMenuButton(RadialUIButton toSelect)
	{
		// Update calls this every frame while the finger is held down. The early return keeps the
		// label and hover sound from repeating on the same button.
		if ((toSelect == lastSelected) || (isVisible == false))
		{
			return;
		}
		
		if (toSelect == buttonRoll)
		{
			textFunction.text = "ROLL";
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Hover);
		}
		else if (toSelect == buttonDieEdit)
		{
			textFunction.text = "MODIFY RESULT";
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Hover);
		}
		else if (toSelect == buttonZoom)
		{
			if (mainController.IsZoomedIn())
			{
				textFunction.text = "ZOOM OUT";
			}
			else
			{
				textFunction.text = "ZOOM IN";
			}
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Hover);
		}
		else if (toSelect == buttonDelete)
		{
			textFunction.text = "DELETE DICE";
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Hover);
		}
		else if (toSelect == buttonMenu)
		{
			textFunction.text = "MAIN MENU";
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Hover);
		}
		else if (toSelect == buttonPreset)
		{
			textFunction.text = "PRESETS";
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Hover);
		}
		else if (toSelect == buttonNothing)
		{
			textFunction.text = string.Empty;
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Hover);
		}
		else
		{
			textFunction.text = "CLOSE";
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Hover);
		}
		
		// Recorded even for null, so moving off the buttons and back onto the same one counts as a
		// new hover.
		lastSelected = toSelect;
	}
	
	private void ExecuteFunctionForButton(RadialUIButton selectedFunction)
	{
		if (isVisible == false)
		{
			return;
		}
		
		if (selectedFunction == buttonRoll)
		{
			RollDiceSelection();
		}
		else if (selectedFunction == buttonDieEdit)
		{
			SelectSide();
		}
		else if (selectedFunction == buttonZoom)
		{
			ZoomToggleSelected();
		}
		else if (selectedFunction == buttonDelete)
		{
			DeleteSelection();
		}
		else if (selectedFunction == buttonMenu)
		{
			MainMenuSelection();
		}
		else if (selectedFunction == buttonPreset)
		{
			PresetSelection();
		}
		// The selection sound plays even for buttonNothing, which has no action.
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Radial_Selection);
	}
	
	
	/// <summary>
	/// Called by the scale tween when the open animation finishes. Input only takes effect from
	/// this point.
	/// </summary>
	public void MenuAppeared()
	{
		isVisible = true;
		RegisterEvents();
	}
	
	/// <summary>
	/// Events are removed before the base close so late button messages find no handler.
	/// </summary>
	public void MenuGone()
	{
		UnRegisterEvents();
		base.CloseMenu();
	}
	
	
	public void MoveMenuToPosition(Vector3 newPosition)
	{
		// Moving this radial menu, make sure the entire menu is visible on-screen.
		// 1. Add some math to the position given the size of this menu, account for scale.
		// 2. Make sure newPosition will be the center of the menu
		// 3. Adjust any sides of menu positions that are off-screen by changing method calls above
	
		// Adjust this code so we know where the boundaries of the screen are,
		// and we are expecting just one UI camera is actively rendering in the game
		// Get viewport coordinates on screen
		Vector3 vpLowerLeft = uiCamera.ViewportToWorldPoint(new Vector3(0f, 0f, this.transform.position.z-uiCamera.transform.position.z));
		Vector3 vpTopRight = uiCamera.ViewportToWorldPoint(new Vector3(1f, 1f, this.transform.position.z-uiCamera.transform.position.z));
		
		// Convert the given new position into units needed
		Vector3 screenPosition = newPosition;
		// The menu's own z is used as the screen-to-world depth, so the spawn point and the
		// viewport corners share one depth plane.
		screenPosition.z = this.transform.position.z; // caution, z coords can make the menu a bit funky as it opens
		Vector3 worldPoint = uiCamera.ScreenToWorldPoint(screenPosition);
		// The parent is moved to the touch point first, so the InverseTransformPoint calls below
		// work in coordinates local to that new parent position.
		tweenPosition.transform.parent.position = worldPoint;
		
		// All conversions should be done, let's grab the new position in the right parent's coords
		Vector3 correctedPos = tweenPosition.gameObject.transform.parent.InverseTransformPoint(worldPoint);
		vpLowerLeft = tweenPosition.gameObject.transform.parent.InverseTransformPoint(vpLowerLeft);
		vpTopRight = tweenPosition.gameObject.transform.parent.InverseTransformPoint(vpTopRight);
		
		bool offLeft = false;
		bool offRight = false;
		bool offTop = false;
		bool offBottom = false;
		
		// Check boundaries against our final calculated position
		if ((correctedPos.x - sizeOffset*curDeviceUIScale) < vpLowerLeft.x)
		{
			offLeft = true;
		}
		else if ((correctedPos.x + sizeOffset*curDeviceUIScale) > vpTopRight.x)
		{
			offRight = true;
		}
		
		if ((correctedPos.y - sizeOffset*curDeviceUIScale) < vpLowerLeft.y)
		{
			offBottom = true;
		}
		else if ((correctedPos.y + sizeOffset*curDeviceUIScale) > vpTopRight.y)
		{
			offTop = true;
		}
		
		// Always move this into the proper position
		tweenPosition.gameObject.transform.localPosition = correctedPos;
		
		if (offLeft || offRight || offTop || offBottom)
		{
			// Create a new end position
			Vector3 newEndPosition = tweenPosition.gameObject.transform.localPosition;
			
			if (offLeft && offBottom)
			{
				// Each clamp puts the centre one margin inside the edge. For example, with the
				// left edge at -400 and a margin of 230, x becomes -170.
				newEndPosition.x = (vpLowerLeft.x + (sizeOffset*curDeviceUIScale));
				newEndPosition.y = (vpLowerLeft.y + (sizeOffset*curDeviceUIScale));
			}
			else if (offLeft && offTop)
			{
				newEndPosition.x = (vpLowerLeft.x + (sizeOffset*curDeviceUIScale));
				newEndPosition.y = (vpTopRight.y - (sizeOffset*curDeviceUIScale));
			}
			else if (offRight && offBottom)
			{
				newEndPosition.x = (vpTopRight.x - (sizeOffset*curDeviceUIScale));
				newEndPosition.y = (vpLowerLeft.y + (sizeOffset*curDeviceUIScale));
			}
			else if (offRight && offTop)
			{
				newEndPosition.x = (vpTopRight.x - (sizeOffset*curDeviceUIScale));
				newEndPosition.y = (vpTopRight.y - (sizeOffset*curDeviceUIScale));
			}
			else if (offLeft)
			{
				newEndPosition.x = (vpLowerLeft.x + (sizeOffset*curDeviceUIScale));
			}
			else if (offRight)
			{
				newEndPosition.x = (vpTopRight.x - (sizeOffset*curDeviceUIScale));
			}
			else if (offTop)
			{
				newEndPosition.y = (vpTopRight.y - (sizeOffset*curDeviceUIScale));
			}
			else if (offBottom)
			{
				newEndPosition.y = (vpLowerLeft.y + (sizeOffset*curDeviceUIScale));
			}
			

			// The end z is forced to 0, overriding the converted z, so the slide stays in the
			// parent's plane.
			newEndPosition.z = 0f;
			
			tweenPosition.from = tweenPosition.gameObject.transform.localPosition;
			tweenPosition.to = newEndPosition;
			FENVIBEXTools.ResetPlayForward(tweenPosition);
		}
	}
	
}
