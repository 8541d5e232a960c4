/*
 * Shows one die group as a titled panel over a grid of ActiveDieItem children; a click on the
 * panel switches the whole group on or off. LoadGroup reuses the existing items, adding new ones
 * or destroying from the front until their count matches the dictionary's keys. It then loads each
 * item with its type and flag, sizes the background by row count, and repositions the grid now and
 * again one frame later.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveDiceGroup : MonoBehaviour 
{
	public UISprite imageTitleBarBG;
	public UISprite imageDieAreaBG;
	public UILabel labelTitle;
	public UIGrid gridDice;

	/// <summary>
	/// Background height for a single row; each further row adds one grid cell height.
	/// </summary>
	private const float kRowBGSizeStart = 280.0f;
	
	private DieGroup modelGroup;
	private List<ActiveDieItem> listGroupDice = new List<ActiveDieItem>();

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	void OnClick()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.ActiveDice_CategorySelected);
		// Stays true only if every item is already active, in which case all are switched off;
		// otherwise all are switched on.
		bool setValue = true;
		foreach (ActiveDieItem item in listGroupDice)
		{
			if (!item.IsActive)
			{
				setValue = false;
				break;
			}
		}

		foreach (ActiveDieItem item in listGroupDice)
		{
			item.IsActive = !setValue;
		}
	}

	public void Hide()
	{
		
	}

	public void LoadGroup(DieGroup loadGroupID, GameObject prefabActiveDie, Dictionary<DieType, bool> groupDiceList)
	{
		modelGroup = loadGroupID;
		labelTitle.text = DiceDB.GetNameForGroup(modelGroup).ToUpper();
		List<DieType> listDiceTypes = new List<DieType>(groupDiceList.Keys);
		
		int dieTypesLength = listDiceTypes.Count;
		if (dieTypesLength != listGroupDice.Count)
		{
			int delta = Mathf.Abs(dieTypesLength-listGroupDice.Count);
			if (listGroupDice.Count < dieTypesLength)
			{
				for (int i = 0; i< delta; ++i)
				{
					GameObject tmpObj = NGUITools.AddChild(gridDice.gameObject, prefabActiveDie);
					listGroupDice.Add(tmpObj.GetComponent<ActiveDieItem>());
				} 
			} 
			else
			{
				for (int i = 0; i < delta; ++i)
				{
					ActiveDieItem tmpObj = listGroupDice[0];
					listGroupDice.Remove(tmpObj);
					NGUITools.Destroy(tmpObj.gameObject);
				}
			}
		}

		int curIndex = 0;
		ActiveDieItem tmpAddDie = null;
		foreach (DieType item in listDiceTypes)
		{
			tmpAddDie = listGroupDice[curIndex++];
			tmpAddDie.LoadDieType(item, groupDiceList[item]);
		}
	
		Vector3 sizeImage = imageDieAreaBG.transform.localScale;
		// With maxPerLine 4 and 9 types, (9-1)/4 is 2 by integer division, so the height is 280
		// plus two cell heights.
		sizeImage.y = kRowBGSizeStart + (gridDice.cellHeight * ((dieTypesLength-1)/gridDice.maxPerLine));
		imageDieAreaBG.height = (int) sizeImage.y;
		gridDice.Reposition();

		StartCoroutine(CoroutineRepositionAfterFrame());
	}

	protected System.Collections.IEnumerator CoroutineRepositionAfterFrame()
	{
		yield return null;

		gridDice.Reposition();
	}
}
