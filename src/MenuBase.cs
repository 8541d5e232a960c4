using UnityEngine;

/// <summary>
/// Base of every menu. Whoever shows a menu listens to Closed to learn when it is done, and to
/// AddMenu to show another menu in its place.
/// </summary>
public class MenuBase : MonoBehaviour {

	public delegate void MenuClosedHandler();
	public delegate void MenuAddHandler(MenuBase menu);

	public event MenuClosedHandler Closed;
	public event MenuAddHandler AddMenu;

	public virtual void ShowMenu(Camera uiCamera) {
		NGUITools.SetActive(gameObject, true);
	}

	public virtual void HideMenu() {
		NGUITools.SetActive(gameObject, false);
	}

	public virtual void CloseMenu() {
		if (Closed != null) {
			Closed();
		}
	}

	/// <summary>
	/// This menu goes away at once, with no close animation, and whoever showed it shows menu
	/// instead.
	/// </summary>
	public void ReplaceMenuInStack(MenuBase menu) {
		HideMenu();
		if (AddMenu != null) {
			AddMenu(menu);
		}
	}
}
