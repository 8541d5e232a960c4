using UnityEngine;
using System.Collections.Generic;

public class MenuSettings : MenuBase {
	
	private const string kBGResourcePath = "RollingBackgrounds/";

	/// <summary>
	/// A slider value below 0.1 counts as shake turned off and is saved as 0.
	/// </summary>
	private const float kDisableValue = 0.1f;
	private const float kShakeMinValue = 1.1f;
	private const float kShakeModifier = 1.0f;

	// ****** GUI
	public UIPanel PanelMain;

	public UITexture TexBGUI;
	public Material matRollingBG;
	public UIPopupList popupBackground;
	public UIToggle toggleZoom;
	public UIToggle toggleResults;
	public UIToggle toggleAutoOrientate;
	public UIToggle toggleCancelResults;
	public TweenColor tweenColorCancelResultsCheckmark;
	public TweenColor tweenColorCancelResultsLabel;
	public UIPopupList popupSound;
	public UISlider sliderShake;
	public UILabel labelShake;
	
	public TweenColor tweenColorShakeLabel;
	public TweenColor tweenColorSliderBG;
	
	Color kDisabledColor = new Color (1, 1, 1, 0.5f);

	// ******* State
	bool sensitivityDisabled;
	bool isInitialized;

	// *** For use in the BG and Sound Pack popup menus
	private struct BackgroundResource
	{
		public string description;
		public string resource;

		public BackgroundResource(string newRes, string newDesc) {
			description = newDesc;
			resource = newRes;
		}
	}

	List<BackgroundResource> backgrounds = new List<BackgroundResource>();
	
	Dictionary<string, AudioController.SoundPack> soundPacks =
		new Dictionary<string, AudioController.SoundPack>();
	
	void Awake() {
		// *** Set our menu's area
		PanelMain.SetRect (0, 0, MenuController.AspectRatioPanelWidth, MenuController.AspectRatioPanelHeight);
		PanelMain.ResetAndUpdateAnchors();
	}

	public override void ShowMenu (Camera uiCamera) {
		
		// Kept false while the controls are filled in, so the change callbacks this triggers play
		// no sounds.
		isInitialized = false;
		base.ShowMenu(uiCamera);

		// *** Setup the BG and Sound Pack lists - order is important
		PopulateBGList();

		// *** BG needs to be a selection, but respond to AutoZoom
		popupBackground.value = ApplicationSettings.Instance.BackgroundResource;
		toggleZoom.value = ApplicationSettings.Instance.AutoZoom;
		toggleAutoOrientate.value = ApplicationSettings.Instance.AutoOrientate;
		
		// *** Can't really use the OnClick() callbacks, so we'll set the values
		// *** then hand off to our standard handlers
		toggleResults.value = ApplicationSettings.Instance.ShowRollResults;
		toggleCancelResults.value = ApplicationSettings.Instance.CancelResults;
		SetCancelResultsEnabled(toggleResults.value);

		// *** Force this to be updated the first time through
		sensitivityDisabled = false;
		
		// *** Shaking Controller setup
		float shake = ApplicationSettings.Instance.ShakeSensitivity;
		// Sensitivity maps inversely onto the slider: 1.1 gives 1 and 2.1 gives 0. Anything below
		// 1.1, including the off value 0, puts the slider at 0.
		if (shake < kShakeMinValue) {
			sliderShake.value = 0;
		}
		else {
			sliderShake.value = 1 - ((ApplicationSettings.Instance.ShakeSensitivity - kShakeMinValue) / kShakeModifier);
		}

		// *** Sounds setup
		PopulateSoundPacks();
		popupSound.value = ConvertPackToSelection((AudioController.SoundPack)ApplicationSettings.Instance.SoundPack);
		
		// *** Update slider stuff
		OnSensitivityChange();
		
		isInitialized = true;
	}

	public override void CloseMenu () {

		isInitialized = false;
		
		// *** Need to save this back to our application settings
		if (sliderShake.value < kDisableValue) {
			ApplicationSettings.Instance.ShakeSensitivity = 0;
		}
		else {
			// The inverse of the load mapping: slider 0.75 saves 1.1 + 0.25 = 1.35, and slider 1
			// saves 1.1.
			ApplicationSettings.Instance.ShakeSensitivity = kShakeMinValue + ((1 - sliderShake.value) * kShakeModifier);
		}

		ApplicationSettings.Instance.AutoOrientate = toggleAutoOrientate.value;
		ApplicationSettings.Instance.AutoZoom = toggleZoom.value;
		ApplicationSettings.Instance.ShowRollResults = toggleResults.value;
		ApplicationSettings.Instance.CancelResults = toggleCancelResults.value;
		
		// *** Background selection needs to only respond to non-AutoZoom
		ApplicationSettings.Instance.BackgroundResource = popupBackground.value;
		ApplicationSettings.Instance.SoundPack = (int)this.ConvertSelectionToSoundPack(popupSound.value);
		ApplicationSettings.Instance.SaveSettings();
		
		base.CloseMenu();
	}

	// *** Used when re-loading from settings while the app is still 
	// *** active
	public void LoadBackgroundFromSettings() {

		// *** Fix the BG popup, in case we changed languages
		PopulateBGList();

		// *** Setup our background (NEW: directly updating our resource)
		string finalResource = kBGResourcePath + 
			GetResourceForBGSelection(ApplicationSettings.Instance.BackgroundResource);
		
		// The previous texture is unloaded before its replacement is loaded into the shared
		// material.
		Resources.UnloadAsset (matRollingBG.mainTexture);
		matRollingBG.mainTexture = (Texture2D)Resources.Load( finalResource );
	}

	public void OnBackgroundChange() {

		if (isInitialized) {
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Settings_DropListSelected);
		}

		string finalResource = kBGResourcePath +
			GetResourceForBGSelection(popupBackground.value);

		Resources.UnloadAsset (matRollingBG.mainTexture);
		matRollingBG.mainTexture = (Texture2D)Resources.Load( finalResource );
		
		// *** Keep in synch with the background on this page
		TexBGUI.mainTexture = matRollingBG.mainTexture;
		
	}
	
	/// <summary>
	/// Rebuilt on every call. The descriptions are what the popup lists and what gets saved; the
	/// resource names are file names under kBGResourcePath.
	/// </summary>
	protected void PopulateBGList() {

		// *** Because the strings will be LOCALIZED, we'll use
		// *** a container for not just the translated value
		backgrounds.Clear();
		backgrounds.Add(new BackgroundResource("BobaFett", "BOBA FETT"));
		backgrounds.Add(new BackgroundResource("DeathStar", "DEATH STAR"));
		backgrounds.Add(new BackgroundResource("Imperial", "IMPERIAL"));
		backgrounds.Add(new BackgroundResource("Han", "HAN"));
		backgrounds.Add(new BackgroundResource("Leia", "LEIA"));
		backgrounds.Add(new BackgroundResource("Luke", "LUKE"));
		backgrounds.Add(new BackgroundResource("Rebel", "REBEL"));
		backgrounds.Add(new BackgroundResource("SpaceBattle", "SPACE BATTLE"));
		backgrounds.Add(new BackgroundResource("Starfield", "STARFIELD"));
		backgrounds.Add(new BackgroundResource("StarDestroyer", "STAR DESTROYER"));
		backgrounds.Add(new BackgroundResource("Vader", "VADER"));
		backgrounds.Add(new BackgroundResource("VaderObiwan", "VADER VS. OBI-WAN"));

		// *** Iterate through our backgrounds to populate the choices
		List<string> choices = new List<string>();
		foreach (BackgroundResource res in backgrounds) {
			choices.Add(res.description);
		}
		popupBackground.items = choices;
	}

	/// <summary>
	/// Maps a description to its resource name, or an empty string when nothing matches.
	/// </summary>
	protected string GetResourceForBGSelection(string bgSelection) {

		// *** REVERSE search - find the Resource for the Description
		foreach (BackgroundResource res in backgrounds) {
			if (res.description == bgSelection) {
				return res.resource;
			}
		}
		// *** Should never hit this
		return string.Empty;
	}

	protected string GetBGSelectionForResource(string bgResource) {

		foreach (BackgroundResource res in backgrounds) {
			if (res.resource == bgResource) {
				return res.description;
			}
		}
		return string.Empty;
	}
	
	// *** The order these are added determines their index in the
	// *** drop-down list
	protected void PopulateSoundPacks() {
		
		// *** Create a collection of resources, indexed by their pack type
		this.soundPacks.Clear();
		this.soundPacks.Add("NONE", AudioController.SoundPack.NONE);
		this.soundPacks.Add("STANDARD", AudioController.SoundPack.STANDARD);
		this.soundPacks.Add("JEDI", AudioController.SoundPack.JEDI);
		this.soundPacks.Add("DROID", AudioController.SoundPack.DROID);
		this.soundPacks.Add("REBEL", AudioController.SoundPack.REBEL);
		this.soundPacks.Add("IMPERIAL", AudioController.SoundPack.IMPERIAL);
		this.soundPacks.Add("DICE ONLY", AudioController.SoundPack.DICEONLY);
		
		// *** Add to our list
		popupSound.items = new List<string>(this.soundPacks.Keys);
	}
	
	public void OnSoundPackChange() {

		if (isInitialized) {
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.Settings_DropListSelected);
		}

		// The pack is only switched when the selection differs from the saved setting.
		if (ApplicationSettings.Instance.SoundPack != (int)this.ConvertSelectionToSoundPack(popupSound.value)) {
			AudioController.Instance.SetSoundPack(this.ConvertSelectionToSoundPack(popupSound.value));
		}
	}
	
	protected AudioController.SoundPack ConvertSelectionToSoundPack(string selectionName) {
		
		if (this.soundPacks.ContainsKey(selectionName)) {
			return this.soundPacks[selectionName];
		}

		// An unknown selection maps to NONE.
		return AudioController.SoundPack.NONE;
	}
	
	/// <summary>
	/// Returns the first key whose pack matches, or an empty string when the pack isn't listed.
	/// </summary>
	protected string ConvertPackToSelection(AudioController.SoundPack newPack) {
		
		if (this.soundPacks.ContainsValue(newPack)) {
			foreach (string pSelection in this.soundPacks.Keys) {
				if (soundPacks[pSelection] == newPack) {
					return pSelection;
				}
			}
		}

		// *** Default return value
		return string.Empty;
	}
	
	protected void OnCheckboxChanged() {
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.Settings_DropListSelected);
	}
	
	public void OnShowResultsChanged() {
		
		OnCheckboxChanged();
		SetCancelResultsEnabled(toggleResults.value);
	}

	private void SetCancelResultsEnabled(bool isEnabled) {

		// Both the component and its collider are disabled so taps are ignored, and the sprite is
		// dimmed to match.
		toggleCancelResults.enabled = isEnabled;
		toggleCancelResults.GetComponent<BoxCollider>().enabled = isEnabled;
		
		toggleCancelResults.GetComponent<UISprite>().color = 
			isEnabled ? Color.white : kDisabledColor;
	}
	
	public void OnSensitivityChange() {
		
		float newValue = sliderShake.value;
		
		// *** Is this a disable toggle?
		if (newValue < kDisableValue && sensitivityDisabled == false) {
			sensitivityDisabled = true;
			MyNGUIHelpers.TweenColorStart(tweenColorShakeLabel, tweenColorShakeLabel.value, 
			                             new Color(1, 1, 1, 0.5f));
			MyNGUIHelpers.TweenColorStart(tweenColorSliderBG, tweenColorSliderBG.value, 
			                              new Color(1, 1, 1, 0.5f));
		}
		else if (newValue > kDisableValue && sensitivityDisabled == true) {
			sensitivityDisabled = false;
			MyNGUIHelpers.TweenColorStart(tweenColorShakeLabel, tweenColorShakeLabel.value, 
			                              new Color(1, 1, 1, 1));
			MyNGUIHelpers.TweenColorStart(tweenColorSliderBG, tweenColorSliderBG.value, 
			                              new Color(1, 1, 1, 1));
		}
	}
}
