using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the saved presets. A tap loads one onto the table, or in delete mode asks before removing
/// it. SAVE stores the dice on the table under a typed name. Settings are saved after each change.
/// </summary>
public class MenuPresetManager : MenuBase
{
	private const string kPresetPrefix = "Preset-";

	public UIGrid gridPresets;
	public GameObject prefabPresetItem;
	public UIToggle toggleAdditive;
	public GameObject dialogSave;
	public UIInput inputPresetName;
	public GameObject dialogDelete;
	public UILabel labelDelete;

	private List<GameObject> presetItems = new List<GameObject>();
	private bool deleteMode;
	private string presetToDelete;

	// -------------------------------------------
	public override void ShowMenu(Camera uiCamera)
	{
		base.ShowMenu(uiCamera);
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_Appear);

		deleteMode = false;
		NGUITools.SetActive(dialogSave, false);
		NGUITools.SetActive(dialogDelete, false);
		// Matches the setting, so AdditiveToggled finds nothing changed.
		toggleAdditive.value = ApplicationSettings.Instance.AdditivePresetLoading;
		LoadPresets();
	}

	// -------------------------------------------
	public override void CloseMenu()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_Disappear);
		base.CloseMenu();
	}

	// -------------------------------------------
	/// <summary>
	/// Rebuilds the list, one item per preset in name order.
	/// </summary>
	protected void LoadPresets()
	{
		// NGUITools.Destroy takes each item out of the grid at once, so Reposition no longer counts it.
		foreach (GameObject item in presetItems)
		{
			NGUITools.Destroy(item);
		}
		presetItems.Clear();

		List<string> presetNames = new List<string>(ApplicationSettings.Instance.Presets.Keys);
		presetNames.Sort();
		foreach (string presetName in presetNames)
		{
			GameObject item = NGUITools.AddChild(gridPresets.gameObject, prefabPresetItem);
			item.name = kPresetPrefix + presetName;
			item.GetComponentInChildren<UILabel>().text = presetName;
			presetItems.Add(item);
		}
		gridPresets.Reposition();
	}

	// -------------------------------------------
	public void PresetTapped()
	{
		string presetName = UIButton.current.name.Substring(kPresetPrefix.Length);
		if (deleteMode)
		{
			presetToDelete = presetName;
			labelDelete.text = "DELETE " + presetName + "?";
			NGUITools.SetActive(dialogDelete, true);
			return;
		}

		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_Selected);
		GameObject.FindGameObjectWithTag(DiceController.kTag).GetComponent<DiceController>().LoadPreset(presetName);
		CloseMenu();
	}

	// -------------------------------------------
	public void SaveSelected()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_SaveSelected);
		inputPresetName.value = string.Empty;
		NGUITools.SetActive(dialogSave, true);
	}

	public void SaveConfirmed()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_SaveConfirmed);
		NGUITools.SetActive(dialogSave, false);
		if (inputPresetName.value == string.Empty)
		{
			return;
		}

		// A preset of the same name is replaced.
		Dictionary<string, List<DieType>> presets = ApplicationSettings.Instance.Presets;
		presets[inputPresetName.value] = ApplicationSettings.Instance.CurrentDice;
		ApplicationSettings.Instance.Presets = presets;
		ApplicationSettings.Instance.SaveSettings();
		LoadPresets();
	}

	public void SaveCancelled()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_SaveCancelled);
		NGUITools.SetActive(dialogSave, false);
	}

	// -------------------------------------------
	/// <summary>
	/// Turns delete mode on or off; while it is on, a tapped preset is offered for deletion.
	/// </summary>
	public void DeleteSelected()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_DeleteSelected);
		deleteMode = !deleteMode;
	}

	public void DeleteConfirmed()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_DeleteConfirmed);
		NGUITools.SetActive(dialogDelete, false);
		deleteMode = false;

		Dictionary<string, List<DieType>> presets = ApplicationSettings.Instance.Presets;
		presets.Remove(presetToDelete);
		ApplicationSettings.Instance.Presets = presets;
		ApplicationSettings.Instance.SaveSettings();
		LoadPresets();
	}

	public void DeleteCancelled()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_DeleteCancelled);
		NGUITools.SetActive(dialogDelete, false);
		deleteMode = false;
	}

	// -------------------------------------------
	public void AdditiveToggled()
	{
		if (toggleAdditive.value == ApplicationSettings.Instance.AdditivePresetLoading)
		{
			return;
		}
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Preset_AdditiveToggled);
		ApplicationSettings.Instance.AdditivePresetLoading = toggleAdditive.value;
		ApplicationSettings.Instance.SaveSettings();
	}
}
