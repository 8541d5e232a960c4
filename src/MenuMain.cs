/*
 * Main menu panel, sized from the area MenuController recorded. Showing sets the buttons to full
 * scale on tablets and plays the button tween forward; hiding plays it in reverse before calling
 * base.HideMenu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuMain : MenuBase {
	
	public UIPanel PanelMain;
	
	// *** Tablet/Phone dependant
	public UIGrid LayoutButtonGrid;
	
	public UIButton ButtonRoll;
	public UIButton ButtonActiveDice;
	public UIButton ButtonHelp;
	public UIButton ButtonSettings;
	public UIButton ButtonExit;

	public TweenPosition TweenPos;

	/// <summary>
	/// Set while the reverse tween runs, so repeated HideMenu calls start only one hide coroutine.
	/// </summary>
	bool _isHiding;

	void Awake() {

		// *** Set our menu's area
		PanelMain.SetRect (0, 0, MenuController.AspectRatioPanelWidth, MenuController.AspectRatioPanelHeight);
		PanelMain.ResetAndUpdateAnchors();

	}

	public override void ShowMenu (Camera uiCamera) {
		
		base.ShowMenu(uiCamera);

		// *** Setup proper button scales
		if (DiceController.ScreenType == DiceController.DeviceType.Tablet) {
			Vector3 v3NewScale = new Vector3(1, 1, 1);
			ButtonRoll.transform.localScale = v3NewScale;
			ButtonActiveDice.transform.localScale = v3NewScale;
			ButtonHelp.transform.localScale = v3NewScale;
			ButtonSettings.transform.localScale = v3NewScale;
		}

		//*** Swing the buttons in
		TweenPos.PlayForward();
	}
	
	public override void HideMenu () {
		
		if (!_isHiding) {
			StartCoroutine( CoroutineHideMenu() );
		}
	}

	private IEnumerator CoroutineHideMenu() {

		_isHiding = true;
		yield return StartCoroutine( FENVIBEXTools.CoroutinePlayReverse (TweenPos) );
		_isHiding = false;

		// This is reached only after the reverse tween ends, which MenuController waits for
		// through TweenPos.enabled.
		base.HideMenu();
	}
	
}
