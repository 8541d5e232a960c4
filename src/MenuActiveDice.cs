using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists every die type grouped by category. Each one is marked when it appears in
/// ApplicationSettings.ActiveDice.
/// </summary>
public class MenuActiveDice : MenuBase
{
	public UIPanel PanelMain;
	public UIScrollView draggableArea;
	public UITable layoutGroups;
	public GameObject prefabGroupArea;
	public GameObject prefabDieItem;

	private List<ActiveDiceGroup> groupAreas = new List<ActiveDiceGroup>();

	// -------------------------------------------
	void Awake()
	{
		// Sizes the panel to the controller's aspect-ratio dimensions before the anchors are
		// recomputed.
		PanelMain.SetRect(0, 0, MenuController.AspectRatioPanelWidth, MenuController.AspectRatioPanelHeight);
		PanelMain.ResetAndUpdateAnchors();
	}

	// -------------------------------------------
	public override void ShowMenu(Camera uiCamera)
	{
		base.ShowMenu(uiCamera);
		LoadMenu();
		// The template is hidden only after LoadMenu has cloned it. LoadMenu activates it first so
		// the clones come out active.
		prefabGroupArea.gameObject.SetActive(false);
	}

	// -------------------------------------------
	public override void CloseMenu()
	{
		base.CloseMenu();
		
		// save our settings
		ApplicationSettings.Instance.SaveSettings();
		
		// Settings are saved first, then the add-dice list is rebuilt from the same active list.
		DiceUIController.Instance.LoadAddableDiceTypes(ApplicationSettings.Instance.ActiveDice);
	}

	// -------------------------------------------
	public override void HideMenu()
	{
		foreach (ActiveDiceGroup item in groupAreas)
		{
			item.Hide();
		}
	
		base.HideMenu();
	}

	// -------------------------------------------
	public void LoadMenu()
	{
		// this is a little weird.  We need a dictionary of categories that map to dictionaries of dicetypes..
		// hold on tight for a little bit while we add that in here.
		
		// Step one, get a list of the types
		List<DieType> listDiceTypes = DiceDB.GetAllTypes();
		

		
		// Step two, arrange them based on their groupID
		Dictionary<DieGroup, Dictionary<DieType, bool>> tmpGroupDieDict = new Dictionary<DieGroup, Dictionary<DieType, bool>>();
		List<DieType> activeDie = ApplicationSettings.Instance.ActiveDice;
		
	
		foreach (DieType item in listDiceTypes)
		{
			DieGroup id = DiceDB.GetGroupForDieType(item);
			if (!tmpGroupDieDict.ContainsKey(id))
			{
				tmpGroupDieDict.Add(id, new Dictionary<DieType, bool>());
			}
			
			Dictionary<DieType, bool> secondlevel = tmpGroupDieDict[id];
			// Dictionary.Add throws if GetAllTypes lists a type twice.
			secondlevel.Add(item, activeDie.Contains(item));
		}
		
		List<DieGroup> listGroupIDs = new List<DieGroup>(tmpGroupDieDict.Keys);
		
		// Step three, sort our DieIds by increasing group ID
		List<DieGroup> listKeys = new List<DieGroup>();
		// Insertion sort: each group goes before the first key that is greater or equal. For
		// example, keys 2, 0, 1 give [2], then [0, 2], then [0, 1, 2]. The keys come from a
		// dictionary, so they are distinct.
		bool inserted = false;
		foreach (DieGroup item in listGroupIDs)
		{
			inserted = false;	
			for (int i = 0; i < listKeys.Count; ++i)
			{
				if (item <= listKeys[i])
				{
					listKeys.Insert(i, item);
					inserted = true;
					break;
				}
			}
			
			if (!inserted)
			{
				listKeys.Add(item);
			}
		}
		
		listGroupIDs.Clear();
		listGroupIDs.AddRange(listKeys);
		
		//Step 4, create the areas and load up their data
		prefabGroupArea.SetActive(true);
		
		// the list sizes are different so we need to clean up and addign extra group areas where applicable
		if (groupAreas.Count != listGroupIDs.Count)
		{
			// Scroll position is reset only when the number of groups changes.
			draggableArea.ResetPosition();
			int delta = Mathf.Abs(groupAreas.Count-listGroupIDs.Count);
			
			if (groupAreas.Count < listGroupIDs.Count)
			{
				for (int i = 0; i< delta; ++i)
				{
					GameObject tmpObj = NGUITools.AddChild(layoutGroups.gameObject, prefabGroupArea);
					groupAreas.Add(tmpObj.GetComponent<ActiveDiceGroup>());
				} 
			} 
			else
			{
				// Extra areas are destroyed from the front. Every remaining area is reloaded
				// below, so which ones survive does not matter.
				for (int i = 0; i < delta; ++i)
				{
					ActiveDiceGroup tmpObj = groupAreas[0];
					groupAreas.RemoveAt(0);
					NGUITools.Destroy(tmpObj.gameObject);
				}
			}
		}
		
		int currentGroup = 0;
		foreach (DieGroup item in listGroupIDs)
		{
			// Areas follow the sorted group order. The resize above leaves exactly one area per
			// group.
			groupAreas[currentGroup++].LoadGroup(item, prefabDieItem, tmpGroupDieDict[item]);
		}
		
		// The table is repositioned a frame later, after each group has resized its background in
		// LoadGroup.
		StartCoroutine(CoroutineWaitFrameAndRepositionTable());
	}

	protected System.Collections.IEnumerator CoroutineWaitFrameAndRepositionTable()
	{
		yield return null;

		layoutGroups.Reposition();
	}
}
