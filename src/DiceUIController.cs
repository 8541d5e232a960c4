using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Owns the table's UI: the add-dice list, the results list, the max-dice dialog and the menus
/// opened from the table. Only one menu is open at a time; a menu handed on by the radial menu
/// takes its place until it closes.
/// </summary>
public class DiceUIController : MonoBehaviour
{
	private static DiceUIController myInstance;

	public static DiceUIController Instance
	{
		get { return myInstance; }
	}

	public Camera uiCamera;
	public AddDiceList addDiceList;
	public UIGrid gridResults;
	public GameObject prefabResultItem;
	public GameObject dialogMaxDice;
	public RadialMenuController menuRadial;
	public MenuController menuMain;
	public GameObject parentTableUI;

	private MenuBase openMenu;

	private void Awake()
	{
		myInstance = this;
	}

	private void Update()
	{
		// Back key or escape key
		if(this.openMenu == this.menuMain && Input.GetKeyDown(KeyCode.Escape))
			this.menuMain.BackMenuKeyPress();
	}

	public bool MenuVisible()
	{
		return this.openMenu != null;
	}

	public void ShowMainMenu()
	{
		this.OpenMenu(this.menuMain);
	}

	public void ShowRadialMenu(Vector3 screenPos)
	{
		this.menuRadial.spawnScreenCoords = screenPos;
		this.OpenMenu(this.menuRadial);
	}

	private void OpenMenu(MenuBase menu)
	{
		this.openMenu = menu;
		menu.Closed += this.MenuClosed;
		menu.AddMenu += this.MenuAdded;
		menu.ShowMenu(this.uiCamera);
	}

	private void ReleaseOpenMenu()
	{
		this.openMenu.Closed -= this.MenuClosed;
		this.openMenu.AddMenu -= this.MenuAdded;
		this.openMenu = null;
	}

	/// <summary>
	/// The open menu has already hidden itself and hands on the menu to show in its place.
	/// </summary>
	private void MenuAdded(MenuBase menu)
	{
		this.ReleaseOpenMenu();
		this.OpenMenu(menu);
	}

	/// <summary>
	/// Menus stay shown after closing, so they are hidden here; the main menu has finished its own
	/// hide animation by then.
	/// </summary>
	private void MenuClosed()
	{
		MenuBase closedMenu = this.openMenu;
		this.ReleaseOpenMenu();
		closedMenu.HideMenu();
	}

	/// <summary>
	/// Replaces the results list with one row per result type, in the order of
	/// DieResult.GetSortValueForType.
	/// </summary>
	public void LoadResults(Dictionary<DieResultType, int> results)
	{
		this.ClearResults();
		if(!ApplicationSettings.Instance.ShowRollResults)
			return;
		foreach(DieResultType resultType in results.Keys.OrderBy(DieResult.GetSortValueForType))
		{
			GameObject row = NGUITools.AddChild(this.gridResults.gameObject, this.prefabResultItem);
			row.GetComponent<ResultListItem>().LoadResult(resultType, results[resultType]);
		}
		this.gridResults.Reposition();
	}

	public void ClearResults()
	{
		// Each row leaves the grid at once and fades out before it is destroyed.
		foreach(ResultListItem row in this.gridResults.GetComponentsInChildren<ResultListItem>(true))
			row.HideThenDelete();
	}

	public void ShowMaxDiceDialog()
	{
		NGUITools.SetActive(this.dialogMaxDice, true);
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieLimitReached);
	}

	public void HideMaxDiceDialog()
	{
		NGUITools.SetActive(this.dialogMaxDice, false);
	}

	public void AnimateHideUI()
	{
		this.addDiceList.Hide(true);
		NGUITools.SetActive(this.gridResults.gameObject, false);
	}

	public void AnimateShowUI()
	{
		this.addDiceList.Show(true);
		NGUITools.SetActive(this.gridResults.gameObject, true);
	}

	/// <summary>
	/// Scales the add-dice list and the results to the button size of the device type.
	/// </summary>
	public void SetupUIForScreen()
	{
		float buttonSize = (DiceController.ScreenType == DiceController.DeviceType.Tablet) ? MenuController.kTabletButtonSize : MenuController.kPhoneButtonSize;
		this.parentTableUI.transform.localScale = new Vector3(buttonSize, buttonSize, buttonSize);
	}

	public void LoadAddableDiceTypes(List<DieType> types)
	{
		this.addDiceList.LoadAddableDiceTypes(types);
	}

	public void SetAddDiceVisible(bool visible)
	{
		if(visible)
			this.addDiceList.Show(false);
		else
			this.addDiceList.Hide(false);
	}

	/// <summary>
	/// Applies the settings after the main menu closes. The results are summed again, so a changed
	/// cancel setting shows at once.
	/// </summary>
	public void UpdateUIForNewSettings()
	{
		if(!ApplicationSettings.Instance.ShowRollResults)
			this.ClearResults();
		GameObject.FindGameObjectWithTag(DiceController.kTag).GetComponent<DiceController>().UpdateResults();
	}
}
