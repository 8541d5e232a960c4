using UnityEngine;

/// <summary>
/// Help page. Like the credits, its panel is sized to the area MenuController recorded, which
/// relies on that Awake having run already.
/// </summary>
public class MenuHelp : MenuBase {

	public UIScrollView dragPanel;
	public UIPanel PanelMain;

	void Awake() {
		PanelMain.SetRect (0, 0, MenuController.AspectRatioPanelWidth, MenuController.AspectRatioPanelHeight);
		PanelMain.ResetAndUpdateAnchors();
	}

	public override void ShowMenu (Camera uiCamera) {

		base.ShowMenu(uiCamera);

		// The page always opens at its first topic.
		dragPanel.ResetPosition();
	}
}
