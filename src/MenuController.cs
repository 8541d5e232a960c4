/*
 * Drives the main menu shell. Showing plays the door tweens and a coloured circle fill, then shows
 * the main menu; closing plays the same steps in reverse, turns the 3D camera back on and then
 * calls base.CloseMenu. Sub menus are kept on a stack with the main menu at the bottom. Pushing
 * slides the new menu in from the right and the covered one out to the left, and popping reverses
 * this; each push or pop moves the Closed/AddMenu wiring to the new top menu. Awake stores the
 * anchored size of WidgetMenuSize in static fields that the sub menus use to size their panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MenuBase {

	/// <summary>
	/// Both values are filled in Awake from WidgetMenuSize and read by the sub menus when they size
	/// their main panels.
	/// </summary>
	public static float AspectRatioPanelWidth;
	public static float AspectRatioPanelHeight = 0;
	
	public const float kTabletButtonSize = 1.0f;
	public const float kPhoneButtonSize = 0.8f;

	//**** Sub menus
	public UIWidget WidgetMenuSize;

	public MenuMain menuMainMenu;
	public MenuActiveDice menuDiceManager;
	public MenuCreditsLegal menuCredits;
	public MenuSettings menuSettings;
	public MenuHelp menuHelp;

	// ****** "Featured packs" dialog
	public GameObject menuSomethingNew;
	public TweenColor tweenColorNewBG;
	public TweenScale tweenScaleNewDialog;

	Camera nguiCamera;
	/// <summary>
	/// The main menu is pushed first in ShowMenu, and the back key never pops below one entry, so
	/// it stays at the bottom until CloseMenu clears the stack.
	/// </summary>
	Stack<MenuBase> stackMenus = new Stack<MenuBase>();

	// *** Animation Setup
	Vector3 v3PushPosition = new Vector3(800, 0, 0);
	/// <summary>
	/// Together with v3PushPosition, these are the off-screen ends of the slide tweens: new menus
	/// enter from x=800, a covered menu leaves to x=-800, and a popped menu slides back out to
	/// x=800.
	/// </summary>
	Vector3 v3PopPosition = new Vector3(-800, 0, 0);

	private Camera main3DCamera;
	public TweenPosition tweenPosTopParent;
	public TweenPosition tweenPosBottom;

	public UITexture TextureCircleFill;

	public TweenPosition tweenPosButtons;

	void Awake() {

		// Cached because the show animation turns this camera off once the doors close, and the
		// hide animation turns it back on.
		main3DCamera = Camera.main;

		// *** Determine the aspect ratio of the maximum allowed panel size
		WidgetMenuSize.ResetAndUpdateAnchors();
		// ResetAndUpdateAnchors runs first so that width and height match the current screen
		// anchoring.
		AspectRatioPanelWidth = WidgetMenuSize.width;
		AspectRatioPanelHeight = WidgetMenuSize.height;
	}

	public override void ShowMenu (Camera uiCamera) {
		
		// The dice manager starts hidden and only appears when it is pushed onto the stack.
		menuDiceManager.gameObject.SetActive(false);
		
		nguiCamera = uiCamera;

		// The main menu is only pushed here; it is shown later, once the opening animation
		// finishes.
		stackMenus.Push(menuMainMenu);

		// Wires the controller's own Closed/AddMenu events to pop and push; CloseMenu removes this
		// wiring again.
		RegisterEvents (this);

		gameObject.SetActive(true);

		StartCoroutine( CoroutineStartShowAnimation() );

		Debug.Log("Show Main Menu");
	}

	public override void CloseMenu () {

		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_RollSelected);
		AudioController.Instance.PlayMusic(AudioController.Music.Rolling);

		// Applies settings changed in the sub menus to the dice UI before the hide animation
		// starts.
		DiceUIController.Instance.UpdateUIForNewSettings();
		
		stackMenus.Clear ();
		
		UnregisterEvents (this);

		// base.CloseMenu runs only at the end of this coroutine, after the doors have reopened.
		StartCoroutine( CoroutineStartHideAnimation() );
		
		Debug.Log("Hide Main Menu");
	}

	public override void HideMenu() {
		gameObject.SetActive(false);
	}

	// ************************************************
	// ******* Animation Support

	protected IEnumerator CoroutineStartShowAnimation() {

		gameObject.SetActive(true);

		// The featured-packs dialog stays hidden until the show animation has finished.
		NGUITools.SetActive(menuSomethingNew, false);

		TextureCircleFill.fillAmount = 0;

		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_DoorsClosing);
		AudioController.Instance.PlayMusic(AudioController.Music.MainMenu);

		tweenPosTopParent.PlayForward();
		// Both tweens start together, but the coroutine waits only on the bottom one.
		yield return StartCoroutine( FENVIBEXTools.CoroutinePlayForward(tweenPosBottom) );

		// *** Turn off the camera
		main3DCamera.enabled = false;

		// *** Animate the changes
		float fullDuration = 0.5f;
		// percent runs from 0 to 1 over fullDuration seconds of game time, so 0.25 s after the
		// start it is 0.5.
		float timeStart = Time.time;
		float percent = 0;
		while (percent < 1) {

			// Red ramps up over the first third, so percent 0.2 gives (0.6, 0, 0); green is added
			// in the middle third; in the last band red is 1-(percent-0.5)*3, so percent 0.8 gives
			// red 0.1.
			if (percent < 0.333f) {
				TextureCircleFill.color = new Color(percent*3, 0, 0, 1);
			}
			else if (percent < 0.6666f) {
				TextureCircleFill.color = new Color(1, percent*3, 0, 1);
			}
			else {
				TextureCircleFill.color = new Color(1 - (percent-0.5f)*3, 1, 0, 1);
			}

			TextureCircleFill.fillAmount = percent;

			yield return null;
			percent = ((Time.time-timeStart) / fullDuration);
		}
		// percent is recomputed after the yield, so the last frame may show less than a full
		// circle; this forces it to full.
		TextureCircleFill.fillAmount = 1;

		// *** Finally, our menu show call
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_Show);
		// The main menu at the bottom of the stack is shown only after the fill completes.
		menuMainMenu.ShowMenu(nguiCamera);

		if (ApplicationSettings.Instance.SomethingNew) {
			ShowSomethingNewDialog();
			// Cleared after showing, so the dialog appears once each time the setting is raised.
			ApplicationSettings.Instance.SomethingNew = false;
		}
	}

	protected IEnumerator CoroutineStartHideAnimation() {

		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_Gone);

		menuMainMenu.HideMenu();

		// MenuMain.HideMenu plays its button tween in reverse inside a coroutine; waiting on
		// TweenPos.enabled holds the doors until that tween stops.
		while (menuMainMenu.TweenPos.enabled) {
			yield return null;
		}

		// *** Animate the changes
		float fullDuration = 0.5f;
		float timeStart = Time.time;
		float percent = 1;

		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_DoorsOpening);
		while (percent > 0) {

			// percent falls from 1 to 0 over 0.5 s and is computed before drawing, so the last
			// pass may draw a value at or below 0 before the fill is reset to 0.
			percent = 1f - ((Time.time-timeStart) / fullDuration);

			// For percent 0.75 the colour is (0.5, 1, 0), and for 0.25 it is (1, 0.5, 0), so the
			// colour runs from green through yellow to red as the circle empties.
			if (percent < 0.5f) {
				TextureCircleFill.color = new Color(1, percent*2, 0, 1);
			}
			else {
				TextureCircleFill.color = new Color(1 - (percent-0.5f)*2, 1, 0, 1);
			}

			TextureCircleFill.fillAmount = percent;

			yield return null;
		}

		TextureCircleFill.fillAmount = 0;

		// The 3D scene returns only once the circle is empty, which mirrors where the show
		// animation turned it off.
		main3DCamera.enabled = true;

		tweenPosTopParent.PlayReverse();
		yield return StartCoroutine( FENVIBEXTools.CoroutinePlayReverse(tweenPosBottom) );

		base.CloseMenu();
	}

	// *** NEW FEATURED PACKS dialog

	protected void ShowSomethingNewDialog() {

		AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieLimitReached);

		NGUITools.SetActive(menuSomethingNew, true);

		FENVIBEXTools.ResetPlayForward (tweenColorNewBG);
		FENVIBEXTools.ResetPlayForward (tweenScaleNewDialog);
	}

	public void DismissSomethingNewDialog() {
		StartCoroutine( CoroutineHideSomethingNewAnimation() );
	}

	public IEnumerator CoroutineHideSomethingNewAnimation() {

		FENVIBEXTools.ResetPlayReverse (tweenColorNewBG);
		// The colour tween is not waited on; the dialog is turned off once the scale tween
		// finishes in reverse.
		yield return StartCoroutine ( FENVIBEXTools.CoroutinePlayReverse (tweenScaleNewDialog) );
		NGUITools.SetActive(menuSomethingNew, false);

	}

	public void ShowDiceManagerMenu() {
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_ActiveDiceSelected);
		MainMenuPushMenu(menuDiceManager);
	}
	
	public void ShowCreditsMenu() {
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_CreditsSelected);
		MainMenuPushMenu(menuCredits);
	}
	
	public void ShowSettingsMenu() {
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_SettingsSelected);
		MainMenuPushMenu(menuSettings);
	}
	
	public void ShowHelpMenu() {

		AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_HelpSelected);
		MainMenuPushMenu(menuHelp);
	}

	public void BackMenuKeyPress() {

		// Ignored at the main menu, so the back key never closes the shell; MainMenuPopMenu
		// repeats the same check.
		if (stackMenus.Count > 1) {
			MainMenuPopMenu();
		}
	}
	
	public void ExitApplication() {
		Application.Quit();
	}

	/// <summary>
	/// Moves the event wiring from the old top menu to toPush and shows toPush, then slides it from
	/// v3PushPosition to the centre while the old top slides from where it is to v3PopPosition.
	/// </summary>
	private void MainMenuPushMenu(MenuBase toPush) {
		MenuBase topMenu = null;

		// Unregister to old menu, if there is one
		if (stackMenus.Count > 0) {
			// The old top is read with Peek, not Pop, so it stays on the stack and back navigation
			// can return to it.
			topMenu = stackMenus.Peek();
			UnregisterEvents(topMenu);
		}

		RegisterEvents(toPush);
		toPush.ShowMenu(nguiCamera);
		stackMenus.Push(toPush);

		// *** Resetup tweens
		toPush.transform.localPosition = v3PushPosition;
		if (topMenu != null) {
			TweenPosition tweenPosOld = topMenu.GetComponent<TweenPosition>();
			// Starting from the current position keeps a menu that is still mid-tween from
			// jumping.
			tweenPosOld.from = topMenu.transform.localPosition;
			tweenPosOld.to = v3PopPosition;
			FENVIBEXTools.ResetPlayForward(tweenPosOld);
		}
		TweenPosition tweenPosNew = toPush.GetComponent<TweenPosition>();
		tweenPosNew.from = v3PushPosition;
		tweenPosNew.to = Vector3.zero;
		FENVIBEXTools.ResetPlayForward(tweenPosNew);
	}

	/// <summary>
	/// With more than one menu, this pops the top one and slides it out, then wires up the menu
	/// beneath and slides it in from the left; at the main menu it closes the whole shell.
	/// </summary>
	private void MainMenuPopMenu() {

		// *** Can't pop the default...
		if (stackMenus.Count > 1) {

			MenuBase oldMenu = stackMenus.Pop();
			// Run as a coroutine so the menu underneath starts sliding in during the same frame.
			StartCoroutine( CoroutineHideMenu( oldMenu ) );

			MenuBase menu = stackMenus.Peek();
			RegisterEvents(menu);

			// *** Setup our tween
			TweenPosition tweenPos = menu.GetComponent<TweenPosition>();
			tweenPos.from = v3PopPosition;
			tweenPos.to = Vector3.zero;
			FENVIBEXTools.ResetPlayForward(tweenPos);

			AudioController.Instance.PlaySFx(AudioController.SoundEffect.MainMenu_BackMenu);
		}
		else {
			CloseMenu();
		}
	}

	private IEnumerator CoroutineHideMenu(MenuBase oldMenu) {

		UnregisterEvents(oldMenu);
		
		if (oldMenu != null) {

			// *** Setup our tween
			TweenPosition oldTween = oldMenu.GetComponent<TweenPosition>();
			oldTween.from = oldMenu.transform.localPosition;
			oldTween.to = v3PushPosition;
			FENVIBEXTools.ResetPlayForward(oldTween);

			// The menu is closed and hidden only after its slide-out tween's duration has passed,
			// so it stays visible while it leaves.
			yield return new WaitForSeconds(oldTween.duration);

			oldMenu.CloseMenu();
			oldMenu.HideMenu();
		}
	}

	private void RegisterEvents(MenuBase menu) {

		// Removing the handlers first stops them from being added twice when a menu is registered
		// again, such as the main menu each time a pop makes it the top.
		UnregisterEvents(menu);

		menu.Closed += MainMenuPopMenu;
		menu.AddMenu += MainMenuPushMenu;
	}
	private void UnregisterEvents(MenuBase menu) {

		menu.Closed -= MainMenuPopMenu;
		menu.AddMenu -= MainMenuPushMenu;
	}

}
