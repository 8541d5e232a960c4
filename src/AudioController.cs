/*
 * Plays one-shot sound effects and one background music track, and swaps the clip behind each
 * effect slot when the user picks a sound pack. A pack change clears every slot except the ten
 * soundboard slots. A loader for that pack then fills slots from the Resources folder through
 * LoadSoundEffect, which keeps a reference count per clip object so that a clip shared by several
 * slots is unloaded only when the last of them is released. PlaySFx looks a slot up in the library
 * and throttles repeats of the same slot, while PlayMusic restarts music according to the current
 * pack. The singleton accessor finds the scene instance by tag and applies the saved pack on first
 * use, so that pack's clips are loaded before the first Instance read returns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AudioController : MonoBehaviour {
	#region Music Enum
	/// <summary>
	/// Background tracks PlayMusic accepts; only MainMenu ever loads a clip, so None and Rolling
	/// both leave the music source stopped.
	/// </summary>
	public enum Music {
		None = 0,
		Rolling,
		MainMenu,
	}
	#endregion /Music Enum
	
	#region SoundEffect Enum
	/// <summary>
	/// Slots that callers play through PlaySFx; each maps to at most one loaded clip in
	/// dictSoundLibrary, and a slot with no entry plays nothing. Several slots may share one clip,
	/// and no pack loader assigns MainMenu_ForwardMenu or Dialog_SoundPick, so those two play only
	/// if something loads them through the public LoadSoundEffect.
	/// </summary>
	public enum SoundEffect {
		Physics_DieToDie1,
		Physics_DieToDie2,
		Physics_DieToDie3,
		Physics_DieToWall1,
		Physics_DieToWall2,
		Radial_Appear,
		Radial_Disappear,
		Radial_Selection,
		Radial_Hover,
		AddDice_Appear,
		AddDice_Disappear,
		AddDice_DieAdded,
		DieLimitReached,
		DieDeleted,
		DieSelected,
		DieDeselected,
		RollStarted,
		Preset_Appear,
		Preset_Disappear,
		Preset_Selected,
		Preset_SaveSelected,
		Preset_SaveCancelled,
		Preset_SaveConfirmed,
		Preset_DeleteSelected,
		Preset_DeleteCancelled,
		Preset_DeleteConfirmed,
		Preset_AdditiveToggled,
		MainMenu_DoorsOpening,
		MainMenu_DoorsClosing,
		MainMenu_ForwardMenu,
		MainMenu_BackMenu,
		MainMenu_HelpSelected,
		MainMenu_RollSelected,
		MainMenu_ActiveDiceSelected,
		MainMenu_SettingsSelected,
		MainMenu_CreditsSelected,
		MainMenu_Show,
		MainMenu_Gone,
		ActiveDice_CategorySelected,
		ActiveDice_ItemSelected,
		Settings_DropListShow,
		Settings_DropListSelected,
		Help_TopicSelected,
		Dialog_SoundPick,
		Soundboard_Button1,
		Soundboard_Button2,
		Soundboard_Button3,
		Soundboard_Button4,
		Soundboard_Button5,
		Soundboard_Button6,
		Soundboard_Button7,
		Soundboard_Button8,
		Soundboard_Button9,
		Soundboard_Button10,

		/// <summary>
		/// Declared last, so its value equals the number of slots above it, 54; no pack loader
		/// assigns a clip to it.
		/// </summary>
		NumSounds,
	}
	#endregion /SFx Enum

	#region SoundPack Enum
	/// <summary>
	/// The chosen pack is stored in ApplicationSettings as its int value and cast back on first
	/// Instance access, so reordering or inserting entries changes which pack a saved setting
	/// selects.
	/// </summary>
	public enum SoundPack {
		NONE = 0,
		STANDARD,
		JEDI,
		DROID,
		REBEL,
		IMPERIAL,
		DICEONLY,
	}
	#endregion /SoundPack Enum

	/// <summary>
	/// Minimum gap, in seconds of Time.time, between two plays of the same slot; PlaySFx drops
	/// requests that fall inside it.
	/// </summary>
	private const float kSpamPrevention = 0.1f;

	#region Variables
	/****** Public
	 */
	#region AudioSources
	public AudioSource audioSFx;
	#endregion /AudioSources

	#region Music
	/// <summary>
	/// Last track requested from PlayMusic, kept even when nothing audible started, so SetSoundPack
	/// can replay the request under a new pack.
	/// </summary>
	private Music curPlayingMusic;
	public AudioSource audioMusic;
	#endregion /Music

	#region SoundPacks
	/// <summary>
	/// Pack whose clips currently fill the library; PlayMusic reads it to decide whether menu music
	/// may play.
	/// </summary>
	private SoundPack curSoundPack;
	#endregion /SoundPacks


	#region Singleton
	/// <summary>
	/// Cached on first access; the getter looks it up again only while this compares equal to null,
	/// which for a Unity object also covers a destroyed instance.
	/// </summary>
	private static AudioController myInstance;
	public static string kTag = "AudioController";
	/// <summary>
	/// Requires an active GameObject tagged kTag with this component when first read. That first
	/// read also applies the pack saved in ApplicationSettings, which writes the same value back
	/// and restarts the music.
	/// </summary>
	public static AudioController Instance {
		get {
			if (myInstance == null) {
				myInstance = GameObject.FindGameObjectWithTag(kTag).GetComponent<AudioController>();
				myInstance.SetSoundPack((SoundPack)ApplicationSettings.Instance.SoundPack);
			}
			return myInstance;
		}
	}
	#endregion /Singleton

	#region Resources
	/// <summary>
	/// Folder inside Resources from which every effect clip and the menu music are loaded;
	/// Resources.Load paths are relative to a Resources folder and omit file extensions.
	/// </summary>
	private string packResourcePath = "Audio/SFx/";
	#endregion /Resources
	
	#region Libraries
	// Map sound effect types to loaded audioclips in a dictionary
	public System.Collections.Generic.Dictionary<SoundEffect, AudioClip> dictSoundLibrary = new System.Collections.Generic.Dictionary<SoundEffect, AudioClip>();
	
	// AudioClips are reference counted (though loaded more than once, and if they drop to 0 references after a load, unload them)
	public System.Collections.Generic.Dictionary<AudioClip, int> dictAudioRefCount = new System.Collections.Generic.Dictionary<AudioClip, int>();
	#endregion /Libraries
	
	#region Utility Members
	// Track when (in Time.time seconds) a sound effect was last played
	public Dictionary<SoundEffect, float> lastPlayedTime = new Dictionary<SoundEffect, float>();
	#endregion /Utility Members

	#endregion /Variables


	#region Methods
	/******* Public
	 */
	public void PlaySFx(SoundEffect toPlay) {
		// Plays the slot's clip once on audioSFx through PlayOneShot, which layers it over sounds
		// already playing on that source. Missing slots and throttled repeats return silently, and
		// each slot is throttled on its own.
		AudioClip toPlayClip = null;
		
		// Disallow requests for SFx that aren't loaded
		if (!dictSoundLibrary.ContainsKey(toPlay) || dictSoundLibrary[toPlay] == null) {
			// LoadSoundEffect never stores null. A missing key is the usual reason for silence: an
			// empty path, a failed load, a pack that leaves the slot out, or a pack change that
			// cleared the slot.
			return;
		}
		
		// Check to see if the SFx has been played too recently (spam prevention)
		if (lastPlayedTime.ContainsKey(toPlay) && (Time.time - lastPlayedTime[toPlay]) < AudioController.kSpamPrevention) {
			// Example: a play at Time.time 5.00 blocks this slot until 5.10, and a request at 5.05
			// is dropped. A dropped request does not update lastPlayedTime, so the window counts
			// from the last real play and a request at 5.10 plays.
			return;
		}

		// Get the audio clip to play
		toPlayClip = dictSoundLibrary[toPlay];
		
		// Play the sound
		audioSFx.PlayOneShot(toPlayClip);
		
		// Track the last time played
		lastPlayedTime[toPlay] = Time.time;
	}

	// Changes all sound effects based on the sound pack provided
	public void SetSoundPack(SoundPack newPack) {
		// Clears the pack slots and refills them for the new pack, then replays the stored music
		// request so menu music follows the switch to or from NONE.
		curSoundPack = newPack;

		// Written before the loaders run, so the stored value is the requested pack even if some
		// of its clips fail to load; the default branch below overwrites it with NONE when the
		// value names no pack.
		ApplicationSettings.Instance.SoundPack =  (int)curSoundPack;

		// For each sound effect type, load the pack's audio clip
		switch(curSoundPack) {
			// Each loader first clears all pack slots, so a switch never leaves clips from the
			// previous pack behind, and slots the new loader does not name stay silent.
			case SoundPack.STANDARD:
				LoadStandardSounds();
				break;
			case SoundPack.JEDI:
				LoadJediSounds();
				break;
			case SoundPack.NONE:
				LoadNoneSounds();
				break;

			case SoundPack.DROID:
				LoadDroidSounds();
				break;
			case SoundPack.REBEL:
				LoadRebelSounds();
				break;
			case SoundPack.IMPERIAL:
				LoadImperialSounds();
				break;
			case SoundPack.DICEONLY:
				LoadDiceOnlySounds();
				break;
			// Reached for any int from settings that names no pack. Example: for a stored 9 this
			// logs, then the recursive call stores 0, clears the pack slots and runs PlayMusic.
			// The outer call then runs PlayMusic again, now under NONE, so the music is stopped
			// twice and stays off.
			default:
				Debug.Log("AudioController.SetSoundPack() - Unable to load soundpack for ID: " + newPack);
				SetSoundPack(SoundPack.NONE);
				break;
		}

		// Trigger music setting into motion again
		PlayMusic(curPlayingMusic);
	}

	/// <summary>
	/// Always stops the source and unloads its current clip first, then starts the Ambient clip
	/// only for MainMenu under a pack other than NONE; every other case leaves the source silent.
	/// All packs use the same Ambient resource, so a pack change matters here only when moving to
	/// or from NONE. Example: MainMenu requested under NONE is silent, and a later
	/// SetSoundPack(STANDARD) replays that request and starts Ambient.
	/// </summary>
	public void PlayMusic(Music toPlay) {
		// Stop any music right now
		audioMusic.Stop();
		
		// Unload the current music source's audioclip
		if (audioMusic.clip != null) {
			Resources.UnloadAsset(audioMusic.clip);
		}
		
		// Load the specified music's audio clip
		if (toPlay == Music.MainMenu && curSoundPack != SoundPack.NONE) {
			// Resources.Load returns an Object; the as-cast gives null if the asset is missing or
			// is not an AudioClip.
			audioMusic.clip = Resources.Load(packResourcePath + "Ambient") as AudioClip;
			audioMusic.Play();
		}
		
		// Recorded whether or not anything played, so SetSoundPack can re-run the request under
		// another pack.
		curPlayingMusic = toPlay;
	}

	/****** Protected
	 */

	protected void LoadNoneSounds() {
		// Clears every pack slot and loads nothing, so only the soundboard slots can still play.
		UnloadAllSoundPackEffects();
	}

	/// <summary>
	/// Runs after a full clear, so each line fills an empty slot and adds one reference to its
	/// clip. Counts are keyed by clip object, so slots that receive the same object share one
	/// count.
	/// </summary>
	protected void LoadStandardSounds() {
		UnloadAllSoundPackEffects();

		LoadSoundEffect(packResourcePath + "sw_click1", SoundEffect.Physics_DieToDie1);
		LoadSoundEffect(packResourcePath + "sw_click2", SoundEffect.Physics_DieToDie2);
		LoadSoundEffect(packResourcePath + "sw_click3", SoundEffect.Physics_DieToDie3);
		// sw_click2 is named for three slots; if they share one clip object its count reaches 3,
		// and the clip stays loaded until all three slots are released.
		LoadSoundEffect(packResourcePath + "sw_click2", SoundEffect.Physics_DieToWall1);
		LoadSoundEffect(packResourcePath + "sw_click2", SoundEffect.Physics_DieToWall2);
		LoadSoundEffect(packResourcePath + "RadialOn", SoundEffect.Radial_Appear);
		LoadSoundEffect(packResourcePath + "RadialOff", SoundEffect.Radial_Disappear);
		// An empty path makes LoadSoundEffect drop the slot without logging, so this pack plays
		// nothing for Radial_Selection; RollStarted below is silent the same way.
		LoadSoundEffect(String.Empty, SoundEffect.Radial_Selection);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Radial_Hover);
		LoadSoundEffect(packResourcePath + "PresetOpen", SoundEffect.AddDice_Appear);
		LoadSoundEffect(packResourcePath + "PresetClose", SoundEffect.AddDice_Disappear);
		LoadSoundEffect(packResourcePath + "RadialOff", SoundEffect.AddDice_DieAdded);
		LoadSoundEffect(packResourcePath + "DieLimitReached", SoundEffect.DieLimitReached);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieDeleted);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieDeselected);
		LoadSoundEffect(String.Empty, SoundEffect.RollStarted);
		LoadSoundEffect(packResourcePath + "PresetOpen03", SoundEffect.Preset_Appear);
		LoadSoundEffect(packResourcePath + "PresetClose02", SoundEffect.Preset_Disappear);
		LoadSoundEffect(packResourcePath + "PresetSelected", SoundEffect.Preset_Selected);
		LoadSoundEffect(packResourcePath + "DoorOpen02", SoundEffect.MainMenu_DoorsOpening);
		LoadSoundEffect(packResourcePath + "DoorClose02", SoundEffect.MainMenu_DoorsClosing);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_BackMenu);
		LoadSoundEffect(packResourcePath + "Help", SoundEffect.MainMenu_HelpSelected);
		LoadSoundEffect(packResourcePath + "R203", SoundEffect.MainMenu_RollSelected);
		LoadSoundEffect(packResourcePath + "R206", SoundEffect.MainMenu_ActiveDiceSelected);
		LoadSoundEffect(packResourcePath + "R206", SoundEffect.MainMenu_SettingsSelected);
		LoadSoundEffect(packResourcePath + "PresetClose", SoundEffect.MainMenu_CreditsSelected);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_Show);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_Gone);
		LoadSoundEffect(packResourcePath + "SelectOn", SoundEffect.ActiveDice_CategorySelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.ActiveDice_ItemSelected);
		LoadSoundEffect(packResourcePath + "DropListOpen", SoundEffect.Settings_DropListShow);
		LoadSoundEffect(packResourcePath + "DropListSelected", SoundEffect.Settings_DropListSelected);
		LoadSoundEffect(packResourcePath + "DieLimitReached", SoundEffect.Help_TopicSelected);
		LoadSoundEffect(packResourcePath + "R207", SoundEffect.Preset_SaveSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_SaveCancelled);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.Preset_SaveConfirmed);
		LoadSoundEffect(packResourcePath + "R213", SoundEffect.Preset_DeleteSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_DeleteCancelled);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.Preset_DeleteConfirmed);
		LoadSoundEffect(packResourcePath + "SelectOn", SoundEffect.Preset_AdditiveToggled);
	}

	/// <summary>
	/// Fills the same slots as the standard pack except Radial_Selection, which is never named here
	/// and so stays absent after the clear, with the same silence an empty path gives. Unlike the
	/// standard pack, it gives RollStarted a clip.
	/// </summary>
	protected void LoadDroidSounds() {
		UnloadAllSoundPackEffects();

		LoadSoundEffect(packResourcePath + "Roll", SoundEffect.Physics_DieToDie1);
		LoadSoundEffect(packResourcePath + "Roll02", SoundEffect.Physics_DieToDie2);
		LoadSoundEffect(packResourcePath + "Roll03", SoundEffect.Physics_DieToDie3);
		LoadSoundEffect(packResourcePath + "Roll03", SoundEffect.Physics_DieToWall1);
		LoadSoundEffect(packResourcePath + "Roll02", SoundEffect.Physics_DieToWall2);
		LoadSoundEffect(packResourcePath + "DroidRadialOn", SoundEffect.Radial_Appear);
		LoadSoundEffect(packResourcePath + "DroidRadialOff", SoundEffect.Radial_Disappear);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Radial_Hover);
		LoadSoundEffect(packResourcePath + "AbruptBurst", SoundEffect.AddDice_Appear);
		LoadSoundEffect(packResourcePath + "PresetClose", SoundEffect.AddDice_Disappear);
		LoadSoundEffect(packResourcePath + "RadialOff", SoundEffect.AddDice_DieAdded);
		LoadSoundEffect(packResourcePath + "DieLimitReached", SoundEffect.DieLimitReached);
		LoadSoundEffect(packResourcePath + "Echuta", SoundEffect.DieDeleted);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieDeselected);
		LoadSoundEffect(packResourcePath + "Roll", SoundEffect.RollStarted);
		LoadSoundEffect(packResourcePath + "LookSir", SoundEffect.Preset_Appear);
		LoadSoundEffect(packResourcePath + "R203", SoundEffect.Preset_Disappear);
		LoadSoundEffect(packResourcePath + "PresetSelected", SoundEffect.Preset_Selected);
		LoadSoundEffect(packResourcePath + "DoorOpen02", SoundEffect.MainMenu_DoorsOpening);
		LoadSoundEffect(packResourcePath + "DoorClose02", SoundEffect.MainMenu_DoorsClosing);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.MainMenu_BackMenu);
		LoadSoundEffect(packResourcePath + "Treadwell", SoundEffect.MainMenu_HelpSelected);
		LoadSoundEffect(packResourcePath + "R203", SoundEffect.MainMenu_RollSelected);
		LoadSoundEffect(packResourcePath + "R207", SoundEffect.MainMenu_ActiveDiceSelected);
		LoadSoundEffect(packResourcePath + "RA7", SoundEffect.MainMenu_SettingsSelected);
		LoadSoundEffect(packResourcePath + "RA7", SoundEffect.MainMenu_CreditsSelected);
		LoadSoundEffect(packResourcePath + "3Tone", SoundEffect.MainMenu_Show);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_Gone);
		LoadSoundEffect(packResourcePath + "SelectOn", SoundEffect.ActiveDice_CategorySelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.ActiveDice_ItemSelected);
		LoadSoundEffect(packResourcePath + "DropListOpen", SoundEffect.Settings_DropListShow);
		LoadSoundEffect(packResourcePath + "DropListSelected", SoundEffect.Settings_DropListSelected);
		LoadSoundEffect(packResourcePath + "DieLimitReached", SoundEffect.Help_TopicSelected);
		LoadSoundEffect(packResourcePath + "R207", SoundEffect.Preset_SaveSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_SaveCancelled);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.Preset_SaveConfirmed);
		LoadSoundEffect(packResourcePath + "R213", SoundEffect.Preset_DeleteSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_DeleteCancelled);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.Preset_DeleteConfirmed);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.Preset_AdditiveToggled);
	}
	
	/// <summary>
	/// Names the same slots as the standard pack, with Radial_Selection left empty, but gives
	/// RollStarted a clip.
	/// </summary>
	protected void LoadImperialSounds() {
		UnloadAllSoundPackEffects();
		
		LoadSoundEffect(packResourcePath + "ImpRoll", SoundEffect.Physics_DieToDie1);
		LoadSoundEffect(packResourcePath + "ImpRoll02", SoundEffect.Physics_DieToDie2);
		LoadSoundEffect(packResourcePath + "ImpRoll", SoundEffect.Physics_DieToDie3);
		LoadSoundEffect(packResourcePath + "ImpRoll02", SoundEffect.Physics_DieToWall1);
		LoadSoundEffect(packResourcePath + "ImpRoll02", SoundEffect.Physics_DieToWall2);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Radial_Appear);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Radial_Disappear);
		LoadSoundEffect(String.Empty, SoundEffect.Radial_Selection);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Radial_Hover);
		LoadSoundEffect(packResourcePath + "Selection01", SoundEffect.AddDice_Appear);
		LoadSoundEffect(packResourcePath + "RadialOff", SoundEffect.AddDice_Disappear);
		LoadSoundEffect(packResourcePath + "RadialOff", SoundEffect.AddDice_DieAdded);
		LoadSoundEffect(packResourcePath + "SoloBlaster", SoundEffect.DieLimitReached);
		LoadSoundEffect(packResourcePath + "ImpDelete", SoundEffect.DieDeleted);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieDeselected);
		LoadSoundEffect(packResourcePath + "Roll02", SoundEffect.RollStarted);
		LoadSoundEffect(packResourcePath + "TIE01", SoundEffect.Preset_Appear);
		LoadSoundEffect(packResourcePath + "MissleFlyBy2", SoundEffect.Preset_Disappear);
		LoadSoundEffect(packResourcePath + "PresetSelected", SoundEffect.Preset_Selected);
		LoadSoundEffect(packResourcePath + "DoorOpen02", SoundEffect.MainMenu_DoorsOpening);
		LoadSoundEffect(packResourcePath + "DoorClose02", SoundEffect.MainMenu_DoorsClosing);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_BackMenu);
		LoadSoundEffect(packResourcePath + "JabasPalace", SoundEffect.MainMenu_HelpSelected);
		LoadSoundEffect(packResourcePath + "TIE01", SoundEffect.MainMenu_RollSelected);
		LoadSoundEffect(packResourcePath + "BlastThem", SoundEffect.MainMenu_ActiveDiceSelected);
		LoadSoundEffect(packResourcePath + "Strm_MoveAlong", SoundEffect.MainMenu_SettingsSelected);
		LoadSoundEffect(packResourcePath + "Target", SoundEffect.MainMenu_CreditsSelected);
		LoadSoundEffect(packResourcePath + "Target", SoundEffect.MainMenu_Show);
		LoadSoundEffect(packResourcePath + "MissleFlyBy", SoundEffect.MainMenu_Gone);
		LoadSoundEffect(packResourcePath + "SelectOn", SoundEffect.ActiveDice_CategorySelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.ActiveDice_ItemSelected);
		LoadSoundEffect(packResourcePath + "DropListOpen", SoundEffect.Settings_DropListShow);
		LoadSoundEffect(packResourcePath + "DropListSelected", SoundEffect.Settings_DropListSelected);
		LoadSoundEffect(packResourcePath + "DieLimitReached", SoundEffect.Help_TopicSelected);
		LoadSoundEffect(packResourcePath + "RA7", SoundEffect.Preset_SaveSelected);
		LoadSoundEffect(packResourcePath + "ImpRoll02", SoundEffect.Preset_SaveCancelled);
		LoadSoundEffect(packResourcePath + "Roll02", SoundEffect.Preset_SaveConfirmed);
		LoadSoundEffect(packResourcePath + "BlastThem", SoundEffect.Preset_DeleteSelected);
		LoadSoundEffect(packResourcePath + "ImpRoll02", SoundEffect.Preset_DeleteCancelled);
		LoadSoundEffect(packResourcePath + "ImpDelete", SoundEffect.Preset_DeleteConfirmed);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_AdditiveToggled);
	}
	
	/// <summary>
	/// Same slot coverage as the imperial loader: Radial_Selection is empty, and RollStarted gets a
	/// clip.
	/// </summary>
	protected void LoadRebelSounds() {
		UnloadAllSoundPackEffects();

		LoadSoundEffect(packResourcePath + "RebRoll", SoundEffect.Physics_DieToDie1);
		LoadSoundEffect(packResourcePath + "RebRoll02", SoundEffect.Physics_DieToDie2);
		LoadSoundEffect(packResourcePath + "RebRoll", SoundEffect.Physics_DieToDie3);
		LoadSoundEffect(packResourcePath + "RebRoll02", SoundEffect.Physics_DieToWall1);
		LoadSoundEffect(packResourcePath + "RebRoll02", SoundEffect.Physics_DieToWall2);
		LoadSoundEffect(packResourcePath + "RebRadial", SoundEffect.Radial_Appear);
		LoadSoundEffect(packResourcePath + "DropListSelected", SoundEffect.Radial_Disappear);
		LoadSoundEffect(String.Empty, SoundEffect.Radial_Selection);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Radial_Hover);
		LoadSoundEffect(packResourcePath + "AbruptBurst", SoundEffect.AddDice_Appear);
		LoadSoundEffect(packResourcePath + "PresetClose", SoundEffect.AddDice_Disappear);
		LoadSoundEffect(packResourcePath + "RadialOff", SoundEffect.AddDice_DieAdded);
		LoadSoundEffect(packResourcePath + "Jawa03", SoundEffect.DieLimitReached);
		LoadSoundEffect(packResourcePath + "RebDelete", SoundEffect.DieDeleted);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieDeselected);
		LoadSoundEffect(packResourcePath + "Button02", SoundEffect.RollStarted);
		LoadSoundEffect(packResourcePath + "StayOnTarget", SoundEffect.Preset_Appear);
		LoadSoundEffect(packResourcePath + "R203", SoundEffect.Preset_Disappear);
		LoadSoundEffect(packResourcePath + "PresetSelected", SoundEffect.Preset_Selected);
		LoadSoundEffect(packResourcePath + "DoorOpen02", SoundEffect.MainMenu_DoorsOpening);
		LoadSoundEffect(packResourcePath + "DoorClose02", SoundEffect.MainMenu_DoorsClosing);
		LoadSoundEffect(packResourcePath + "Chew02", SoundEffect.MainMenu_BackMenu);
		LoadSoundEffect(packResourcePath + "Unlearn", SoundEffect.MainMenu_HelpSelected);
		LoadSoundEffect(packResourcePath + "Button02", SoundEffect.MainMenu_RollSelected);
		LoadSoundEffect(packResourcePath + "StabilizeDeflectors", SoundEffect.MainMenu_ActiveDiceSelected);
		LoadSoundEffect(packResourcePath + "Chew03", SoundEffect.MainMenu_SettingsSelected);
		LoadSoundEffect(packResourcePath + "PresetClose", SoundEffect.MainMenu_CreditsSelected);
		LoadSoundEffect(packResourcePath + "MayTheForceBeWithUs", SoundEffect.MainMenu_Show);
		LoadSoundEffect(packResourcePath + "ItsATrap", SoundEffect.MainMenu_Gone);
		LoadSoundEffect(packResourcePath + "SelectOn", SoundEffect.ActiveDice_CategorySelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.ActiveDice_ItemSelected);
		LoadSoundEffect(packResourcePath + "DropListOpen", SoundEffect.Settings_DropListShow);
		LoadSoundEffect(packResourcePath + "DropListSelected", SoundEffect.Settings_DropListSelected);
		LoadSoundEffect(packResourcePath + "DieLimitReached", SoundEffect.Help_TopicSelected);
		LoadSoundEffect(packResourcePath + "R207", SoundEffect.Preset_SaveSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_SaveCancelled);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.Preset_SaveConfirmed);
		LoadSoundEffect(packResourcePath + "R213", SoundEffect.Preset_DeleteSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_DeleteCancelled);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.Preset_DeleteConfirmed);
		LoadSoundEffect(packResourcePath + "SelectOn", SoundEffect.Preset_AdditiveToggled);
	}

	/// <summary>
	/// Same slot coverage as the imperial and rebel loaders, with Radial_Selection empty and
	/// RollStarted given a clip.
	/// </summary>
	protected void LoadJediSounds() {
		UnloadAllSoundPackEffects();

		LoadSoundEffect(packResourcePath + "hit07", SoundEffect.Physics_DieToDie1);
		LoadSoundEffect(packResourcePath + "spark", SoundEffect.Physics_DieToDie2);
		LoadSoundEffect(packResourcePath + "hit07", SoundEffect.Physics_DieToDie3);
		LoadSoundEffect(packResourcePath + "spark", SoundEffect.Physics_DieToWall1);
		LoadSoundEffect(packResourcePath + "spark", SoundEffect.Physics_DieToWall2);
		LoadSoundEffect(packResourcePath + "ignite", SoundEffect.Radial_Appear);
		LoadSoundEffect(packResourcePath + "jediradialoff", SoundEffect.Radial_Disappear);
		LoadSoundEffect(string.Empty, SoundEffect.Radial_Selection);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Radial_Hover);
		LoadSoundEffect(packResourcePath + "PresetOpen", SoundEffect.AddDice_Appear);
		LoadSoundEffect(packResourcePath + "PresetClose", SoundEffect.AddDice_Disappear);
		LoadSoundEffect(packResourcePath + "RadialOff", SoundEffect.AddDice_DieAdded);
		LoadSoundEffect(packResourcePath + "DieLimitReached", SoundEffect.DieLimitReached);
		LoadSoundEffect(packResourcePath + "delete", SoundEffect.DieDeleted);
		LoadSoundEffect(packResourcePath + "SelectOn", SoundEffect.DieSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.DieDeselected);
		LoadSoundEffect(packResourcePath + "swish", SoundEffect.RollStarted);
		LoadSoundEffect(packResourcePath + "PresetOpen03", SoundEffect.Preset_Appear);
		LoadSoundEffect(packResourcePath + "PresetClose02", SoundEffect.Preset_Disappear);
		LoadSoundEffect(packResourcePath + "jedibutton", SoundEffect.Preset_Selected);
		LoadSoundEffect(packResourcePath + "DoorOpen02", SoundEffect.MainMenu_DoorsOpening);
		LoadSoundEffect(packResourcePath + "DoorClose02", SoundEffect.MainMenu_DoorsClosing);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_BackMenu);
		LoadSoundEffect(packResourcePath + "Help", SoundEffect.MainMenu_HelpSelected);
		LoadSoundEffect(packResourcePath + "forcebewithyou", SoundEffect.MainMenu_RollSelected);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_ActiveDiceSelected);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_SettingsSelected);
		LoadSoundEffect(packResourcePath + "PresetClose", SoundEffect.MainMenu_CreditsSelected);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_Show);
		LoadSoundEffect(packResourcePath + "SlideTransition", SoundEffect.MainMenu_Gone);
		LoadSoundEffect(packResourcePath + "SelectOn", SoundEffect.ActiveDice_CategorySelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.ActiveDice_ItemSelected);
		LoadSoundEffect(packResourcePath + "DropListOpen", SoundEffect.Settings_DropListShow);
		LoadSoundEffect(packResourcePath + "DropListSelected", SoundEffect.Settings_DropListSelected);
		LoadSoundEffect(packResourcePath + "DieLimitReached", SoundEffect.Help_TopicSelected);
		LoadSoundEffect(packResourcePath + "jedibutton", SoundEffect.Preset_SaveSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_SaveCancelled);
		LoadSoundEffect(packResourcePath + "hit", SoundEffect.Preset_SaveConfirmed);
		LoadSoundEffect(packResourcePath + "ignite2",SoundEffect.Preset_DeleteSelected);
		LoadSoundEffect(packResourcePath + "RadialButton", SoundEffect.Preset_DeleteCancelled);
		LoadSoundEffect(packResourcePath + "R210", SoundEffect.Preset_DeleteConfirmed);
		LoadSoundEffect(packResourcePath + "jedibutton", SoundEffect.Preset_AdditiveToggled);
	}

	/// <summary>
	/// Only the five Physics slots get clips, so PlaySFx ignores every interface slot. Because the
	/// pack is not NONE, menu music still plays.
	/// </summary>
	protected void LoadDiceOnlySounds() {
		UnloadAllSoundPackEffects();
		
		LoadSoundEffect(packResourcePath + "sw_click1", SoundEffect.Physics_DieToDie1);
		LoadSoundEffect(packResourcePath + "sw_click2", SoundEffect.Physics_DieToDie2);
		LoadSoundEffect(packResourcePath + "sw_click3", SoundEffect.Physics_DieToDie3);
		LoadSoundEffect(packResourcePath + "sw_click2", SoundEffect.Physics_DieToWall1);
		LoadSoundEffect(packResourcePath + "sw_click2", SoundEffect.Physics_DieToWall2);
	}

	/// <summary>
	/// Iterates over a copy of the keys, because removing entries from a Dictionary while
	/// enumerating it throws. Soundboard slots are skipped, so clips loaded into them survive any
	/// pack change.
	/// </summary>
	protected void UnloadAllSoundPackEffects() {
		// Track for removal during enumeration
		System.Collections.Generic.List<SoundEffect> soundsToRemove = new System.Collections.Generic.List<SoundEffect>(dictSoundLibrary.Keys);

		// Enumerate the sound effects; unload the ones responsible for sound packs
		foreach (SoundEffect soundType in soundsToRemove) {
			// Only the ten Soundboard_Button slots are kept; IsSoundPackSoundEffect is true for
			// every other slot.
			if (!IsSoundPackSoundEffect(soundType)) {
				continue;
			}

			// Sub-out the clip
			AudioClip clipToUnload = dictSoundLibrary[soundType];

			// Remove from dictionaries
			dictAudioRefCount.Remove(clipToUnload);
			// The clip's count entry is removed on the first slot that holds it rather than
			// decremented. Later slots sharing that clip find no entry, and Dictionary.Remove on a
			// missing key returns false without throwing.
			dictSoundLibrary.Remove(soundType);

			// Unload
			Resources.UnloadAsset(clipToUnload);
		}
	}

	/// <summary>
	/// Loads the sound effect to the provided type. Performs ref-counting
	/// and unloading of previous effects.
	/// If passed an empty string for resource path, no sound is loaded/added and
	/// the method returns
	/// </summary>
	public void LoadSoundEffect(String resourcePath, SoundEffect sfxType) {
		// Remove from the sound dictionary (and then, if appropriate, unload the old resource)
		if (dictSoundLibrary.ContainsKey(sfxType)) {
			// Releases the slot's previous clip before loading the new one. Example: a clip held
			// by three slots has count 3; reassigning one slot drops it to 2 and keeps it loaded,
			// and only the release that reaches 0 unloads it.
			AudioClip clipToUnload = dictSoundLibrary[sfxType];
			
			// Dereference
			int refCount = dictAudioRefCount[clipToUnload];
			refCount--;
			
			// If the reference count is zero, discard and unload
			if (refCount <= 0) {
				// Because release runs before load, a slot reassigned to the clip it already held
				// with count 1 has that clip unloaded here and loaded again below.
				dictAudioRefCount.Remove(clipToUnload);
				Resources.UnloadAsset(clipToUnload);
			} else {
				dictAudioRefCount[clipToUnload] = refCount;
			}
		}
		
		// Load a new sound effect, place in dictionary
		AudioClip loadedClip = Resources.Load(resourcePath) as AudioClip;
		// Resources.Load runs even for an empty path, but an empty path takes this branch whatever
		// it returned. Only a non-empty path that yields no AudioClip is logged.
		if ((string.Empty == resourcePath) || (null == loadedClip)) {
			if (string.Empty != resourcePath) {
				Debug.Log("AudioController.LoadSoundEffect() Path: " + resourcePath + " Type: " + sfxType + " Unable to load audioclip");
			}

			// Null sound effect; remove from library rather than sub in a NULL resource
			dictSoundLibrary.Remove(sfxType);
		} else {
			// Ref count
			if (dictAudioRefCount.ContainsKey(loadedClip)) {
				// A clip object already held by another slot gains one more reference instead of a
				// new entry.
				dictAudioRefCount[loadedClip]++;
			} else {
				dictAudioRefCount[loadedClip] = 1;
			}

			// Load into library
			dictSoundLibrary[sfxType] = loadedClip;
		}
	}

	/// <summary>
	/// Returns true for every slot except the ten Soundboard_Button entries, NumSounds included,
	/// and UnloadAllSoundPackEffects clears only the slots that return true.
	/// </summary>
	protected bool IsSoundPackSoundEffect(SoundEffect idToCheck) {
		switch (idToCheck) {
			case SoundEffect.Soundboard_Button1:
			case SoundEffect.Soundboard_Button2:
			case SoundEffect.Soundboard_Button3:
			case SoundEffect.Soundboard_Button4:
			case SoundEffect.Soundboard_Button5:
			case SoundEffect.Soundboard_Button6:
			case SoundEffect.Soundboard_Button7:
			case SoundEffect.Soundboard_Button8:
			case SoundEffect.Soundboard_Button9:
			case SoundEffect.Soundboard_Button10:
				return false;

			// All other sounds are sound-pack sound effects    
			default:
				return true;
		}
	}
	#endregion /Methods
}
