/*
 * Credits and legal menu: Awake sizes its panel to the area MenuController recorded, and showing
 * only activates the object.
 */
using UnityEngine;

public class MenuCreditsLegal : MenuBase {
	
	public UIScrollView dragPanel;
	public UIPanel PanelMain;
	
	void Awake() {
		PanelMain.SetRect (0, 0, MenuController.AspectRatioPanelWidth, MenuController.AspectRatioPanelHeight);
		PanelMain.ResetAndUpdateAnchors();
	}

	public override void ShowMenu (Camera uiCamera) {
		
		NGUITools.SetActive(gameObject, true);
	}

	public override void CloseMenu () {

		base.CloseMenu();
	}
}
