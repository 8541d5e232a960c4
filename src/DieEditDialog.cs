using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// "MODIFY RESULT": lists the distinct sides of the selected dice's type. A tapped side turns every
/// selected die to its own side of that value; the results follow through the dice's
/// resultChanged.
/// </summary>
public class DieEditDialog : MenuBase
{
	private const string kSidePrefix = "Side-";

	public UIGrid gridSides;
	public GameObject prefabSideItem;

	private List<DieSide> listSides = new List<DieSide>();
	private List<GameObject> sideItems = new List<GameObject>();
	private DiceController mainController;

	// -------------------------------------------
	/// <summary>
	/// The radial menu offers this only when the selected dice are all of one type, so the first
	/// one's sides stand for all of them.
	/// </summary>
	public override void ShowMenu(Camera uiCamera)
	{
		base.ShowMenu(uiCamera);
		mainController = GameObject.FindGameObjectWithTag(DiceController.kTag).GetComponent<DiceController>();

		// NGUITools.Destroy takes each item out of the grid at once, so Reposition no longer counts it.
		foreach (GameObject item in sideItems)
		{
			NGUITools.Destroy(item);
		}
		sideItems.Clear();

		// Faces showing the same results are listed once.
		listSides.Clear();
		foreach (DieSide side in mainController.GetSelectedDiceComponents()[0].Sides)
		{
			if (!listSides.Exists(listed => listed.ValueEquals(side)))
			{
				listSides.Add(side);
			}
		}
		listSides.Sort();

		for (int i = 0; i < listSides.Count; ++i)
		{
			GameObject item = NGUITools.AddChild(gridSides.gameObject, prefabSideItem);
			item.name = kSidePrefix + (i + 1);
			item.GetComponentInChildren<UILabel>().text = LabelForSide(listSides[i]);
			sideItems.Add(item);
		}
		gridSides.Reposition();
	}

	// -------------------------------------------
	public void SideTapped()
	{
		DieSide chosenSide = listSides[sideItems.IndexOf(UIButton.current.gameObject)];
		foreach (DieBase die in mainController.GetSelectedDiceComponents())
		{
			die.RotateToSide(die.Sides.Find(side => side.ValueEquals(chosenSide)));
		}
		CloseMenu();
	}

	// -------------------------------------------
	/// <summary>
	/// Numbers show their value and symbols their result type and value, separated by commas, e.g.
	/// "2" or "IA_Damage 2, IA_Surge 1", so sides that differ only in a symbol's value read apart.
	/// </summary>
	protected string LabelForSide(DieSide side)
	{
		List<string> parts = new List<string>();
		foreach (DieResult result in side.results)
		{
			parts.Add(result.resultType == DieResultType.Number ? result.resultValue.ToString() : result.resultType + " " + result.resultValue);
		}
		return string.Join(", ", parts.ToArray());
	}
}
