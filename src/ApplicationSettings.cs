/*
 * Holds the app's user settings and saved table state in one lazily created instance and persists
 * them through Unity's PlayerPrefs. The constructor calls LoadSettings, which reads each scalar
 * with a default, then the sound overrides, the active dice, the dice on the table and the named
 * presets. SaveSettings wipes all PlayerPrefs and writes the same keys back. Lists and
 * dictionaries are stored as a count key plus one indexed key per item. Property changes stay in
 * memory only until SaveSettings is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ApplicationSettings
{
    // Data settings to save
    //
    private static ApplicationSettings myInstance = null;
    /// <summary>
    /// These field initialisers are overwritten by LoadSettings in the constructor, so the defaults
    /// that take effect are the ones passed to PlayerPrefs there.
    /// </summary>
    private int soundPack = 0;
    private bool showSoundBoard = false;
    private float accelerometerSensitivity = 0;
    private string bgResource;
    private bool autoZoom = false;
    private bool showRollResults;
    private bool autoOrientate = false;
    private bool showSomethingNew;
    private bool basicCancelRules;
    private bool presetsAdditive = false;
    /// <summary>
    /// Kept ordered by DiceDB.SortDiceTypes after every assignment through ActiveDice and after
    /// every load.
    /// </summary>
    private List<DieType> activeDiceTypes = new List<DieType>();
    /// <summary>
    /// Maps a preset name to its dice. Each preset's save index comes from key enumeration order at
    /// save time, not from when the preset was added.
    /// </summary>
    private Dictionary<string, List<DieType>> diePresets = new Dictionary<string, List<DieType>>();

    // Just for the sake of saving the state of the app.
    private List<DieType> currentRollingDice = new List<DieType>();
    /// <summary>
    /// Holds only the effects that have a non-empty saved value; effects without an entry are
    /// absent, not mapped to an empty string.
    /// </summary>
    private Dictionary<AudioController.SoundEffect, string> savedSounds = new Dictionary<AudioController.SoundEffect, string>();

    // Singleton
    //
    public ApplicationSettings()
    {
        // Each construction reads PlayerPrefs afresh; Instance builds one object on first access
        // and returns it from then on.
        LoadSettings();
    }

    public static ApplicationSettings Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = new ApplicationSettings();
            }
            return myInstance;
        }
    }

    public List<DieType> ActiveDice
    {
        // Returns a copy, so editing the returned list changes nothing until it is assigned back
        // through this setter.
        get { return new List<DieType>(activeDiceTypes); }
        set
        {
            // The list is cleared before AddRange, so a null value throws with the stored list
            // already emptied.
            activeDiceTypes.Clear();
            activeDiceTypes.AddRange(value);
            // Re-sorts so the stored order does not depend on the order the caller supplied.
            SortAvailableDice();
        }
    }

    public int SoundPack
    {
        get { return soundPack; }
        set { soundPack = value; }
    }

    public bool ShowSoundBoard
    {
        get { return showSoundBoard; }
        set { showSoundBoard = value; }
    }

    public float ShakeSensitivity
    {
        get { return accelerometerSensitivity; }
        set { accelerometerSensitivity = value; }
    }

    public string BackgroundResource
    {
        get { return bgResource; }
        set { bgResource = value; }
    }

    public bool AutoZoom
    {
        get { return autoZoom; }
        set { autoZoom = value; }
    }

    public bool ShowRollResults
    {
        get { return showRollResults; }
        set { showRollResults = value; }
    }

    public bool AutoOrientate
    {
        get { return autoOrientate; }
        set { autoOrientate = value; }
    }

    public bool SomethingNew
    {
        get { return showSomethingNew; }
        set { showSomethingNew = value; }
    }

    public bool CancelResults
    {
        get { return basicCancelRules; }
        set { basicCancelRules = value; }
    }

    public Dictionary<string, List<DieType>> Presets
    {
        // The copy is shallow: the dictionary is new but its List values are the same objects, so
        // editing a preset's list through it changes the stored preset.
        get { return new Dictionary<string, List<DieType>>(diePresets); }
        // Copying on set means later changes to the caller's dictionary do not reach the settings,
        // apart from the shared inner lists.
        set { diePresets = new Dictionary<string, List<DieType>>(value); }
    }

    public List<DieType> CurrentDice
    {
        get { return new List<DieType>(currentRollingDice); }
        set
        {
            // Same copy-in behaviour as ActiveDice but without sorting, so the order of dice on
            // the table is preserved.
            currentRollingDice.Clear();
            currentRollingDice.AddRange(value);
        }
    }

    public bool AdditivePresetLoading
    {
        get { return presetsAdditive; }
        set { presetsAdditive = value; }
    }

    public Dictionary<AudioController.SoundEffect, string> Sounds
    {
        // Returns the stored dictionary itself, not a copy, so edits through it change what
        // SaveSettings writes.
        get { return savedSounds; }
        set { savedSounds = value; }
    }

    //
    // PlayerPrefsSave
    //
    // http://docs.unity3d.com/ScriptReference/PlayerPrefs.html
    //
    private const string kSoundPack = "SoundPack";
    /// <summary>
    /// These strings are the storage keys; changing one leaves previously saved values unread, and
    /// LoadSettings then falls back to its defaults.
    /// </summary>
    private const string kAcceleratorSensitivity = "ShakeToRollSensitivity";
    private const string kPresetLoadingAdditive = "PresetsAdditive";
    private const string kBackgroundResource = "BackgroundResource";
    private const string kAutoZoom = "AutomaticZoom";
    private const string kShowResults = "ShowResults";
    private const string kAutoOrientate = "AutomaticOrienation";
    private const string kShowSoundboard = "ShowSoundboard";
    private const string kCancelResults = "CancelResults";
    private const string kSoundboardPrefix = "Sound_";
    private const string kSomethingNew = "SomethingNew120";

    private const string kAvailableDiceCount = "EnabledDiceCount";
    private const string kAvailableDicePrefix = "EnabledDie_";
    private const string kCurrentDiceCount = "CurrentDiceCount";
    private const string kCurrentDicePrefix = "CurrentDie_";

    private const string kNumPresets = "NumPresets";
    /// <summary>
    /// Indexed keys append the number directly, e.g. preset 0's name is under "PresetName_0" and
    /// its count under "PresetDiceCount_0".
    /// </summary>
    private const string kPresetNamePrefix = "PresetName_";
    private const string kPresetNumDicePrefix = "PresetDiceCount_";
    private const string kPresetDiePrefixA = "Preset_";
    /// <summary>
    /// A preset die's key is built as prefix A + preset index + prefix B + die index, e.g. preset
    /// 2, die 0 gives "Preset_2_Die_0".
    /// </summary>
    private const string kPresetDiePrefixB = "_Die_";

    /// <summary>
    /// Loads the settings.
    /// </summary>
    public void LoadSettings()
    {
        // The second argument is returned when the key is absent. Booleans are stored as ints, and
        // any non-zero value reads as true.
        soundPack = PlayerPrefs.GetInt(kSoundPack, 1);
        accelerometerSensitivity = PlayerPrefs.GetFloat(kAcceleratorSensitivity, 2f);
        bgResource = PlayerPrefs.GetString(kBackgroundResource, "REBEL");
        presetsAdditive = (PlayerPrefs.GetInt(kPresetLoadingAdditive, 0) != 0);
        showSomethingNew = (PlayerPrefs.GetInt(kSomethingNew, 1) != 0);
        autoZoom = (PlayerPrefs.GetInt(kAutoZoom, 0) != 0);
        showRollResults = (PlayerPrefs.GetInt(kShowResults, 1) != 0);
        autoOrientate = (PlayerPrefs.GetInt(kAutoOrientate, 1) != 0);
        showSoundBoard = (PlayerPrefs.GetInt(kShowSoundboard, 0) != 0);
        basicCancelRules = (PlayerPrefs.GetInt(kCancelResults, 0) != 0);

        // loop the sound effects
        savedSounds.Clear();
        string savedSoundValue = string.Empty;
        // Sound effects are looked up by enum value up to the NumSounds marker, and the key uses the
        // value's name, so renaming a SoundEffect member orphans its saved sound.
        for (int idx = 0; idx < (int)AudioController.SoundEffect.NumSounds; ++idx)
        {
            savedSoundValue = PlayerPrefs.GetString(kSoundboardPrefix + ((AudioController.SoundEffect)idx).ToString(), string.Empty);
            // A missing key returns string.Empty, so only effects that were actually saved get an
            // entry.
            if (savedSoundValue != string.Empty)
            {
                savedSounds.Add((AudioController.SoundEffect)idx, savedSoundValue);
            }
        }

        // Read the active Dice list
        // retrieve the number of enabled items that we should have
        int numActiveDice = PlayerPrefs.GetInt(kAvailableDiceCount, -1);
        activeDiceTypes.Clear();
        // A count of -1 means the key was never written, so every type from DiceDB is enabled. A
        // saved count of 0 skips this and the following loop, leaving the list empty.
        if (numActiveDice == -1)
        {
            activeDiceTypes.AddRange(DiceDB.GetAllTypes());
        }

        string savedDieValue = string.Empty;
        for (int idx = 0; idx < numActiveDice; ++idx)
        {
            savedDieValue = PlayerPrefs.GetString(kAvailableDicePrefix + idx, string.Empty);
            try
            {
                // The parse ignores case. A name that is not a DieType throws and is logged and
                // skipped, so the list can end up shorter than the saved count.
                object result = Enum.Parse(typeof(DieType), savedDieValue, true);
                if (result != null)
                {
                    DieType parsedValue = (DieType)result;
                    activeDiceTypes.Add(parsedValue);
                }
            }
            catch (Exception exc)
            {
                Debug.Log("Unable to parse active die type Exception: " + exc.ToString());
            }
        }

        SortAvailableDice();

        // Read the dice left on the table; like the active dice, a name that fails to parse is skipped
        int numCurrentDice = PlayerPrefs.GetInt(kCurrentDiceCount, 0);
        currentRollingDice.Clear();
        for (int idx = 0; idx < numCurrentDice; ++idx)
        {
            savedDieValue = PlayerPrefs.GetString(kCurrentDicePrefix + idx, string.Empty);
            try
            {
                // The parse ignores case here too, matching the active dice.
                currentRollingDice.Add((DieType)Enum.Parse(typeof(DieType), savedDieValue, true));
            }
            catch (Exception exc)
            {
                Debug.Log("Unable to parse current die type Exception: " + exc.ToString());
            }
        }

        // Read the presets list
        diePresets.Clear();
        int numPresets = PlayerPrefs.GetInt(kNumPresets, 0);
        string presetName = string.Empty;
        int presetSize = 0;
        List<DieType> diceInPreset = new List<DieType>();
        for (int i = 0; i < numPresets; ++i)
        {
            presetName = PlayerPrefs.GetString(kPresetNamePrefix + i, string.Empty);
            presetSize = PlayerPrefs.GetInt(kPresetNumDicePrefix + i, 0);
            // A fresh list for each preset keeps presets from sharing one list object.
            diceInPreset = new List<DieType>();
            for (int j = 0; j < presetSize; ++j)
            {
                try
                {
                    string presetDieType = PlayerPrefs.GetString(kPresetDiePrefixA + i + kPresetDiePrefixB + j, string.Empty);
                    // Unlike the other two die lists, this parse is case-sensitive, so a name that
                    // differs only in case is logged and skipped.
                    DieType result = (DieType)Enum.Parse(typeof(DieType), presetDieType);
                    diceInPreset.Add(result);
                }
                catch (Exception exc)
                {
                    Debug.Log("Unable to parse preset die type Exception: " + exc.ToString());
                }
            }
            // A missing name key yields an empty-string name. Two presets saved under the same
            // name make Add throw, and nothing here catches it.
            diePresets.Add(presetName, diceInPreset);
        }
    }

    /// <summary>
    /// Saves the settings.
    /// </summary>
    public void SaveSettings()
    {
        // This clears every PlayerPrefs key, including any not written by this class, so
        // everything kept in PlayerPrefs must be rewritten below. It also removes stale indexed
        // keys left over from longer lists and sounds no longer in savedSounds.
        PlayerPrefs.DeleteAll();

        // Values
        PlayerPrefs.SetInt(kSoundPack, soundPack);
        PlayerPrefs.SetFloat(kAcceleratorSensitivity, accelerometerSensitivity);
        PlayerPrefs.SetString(kBackgroundResource, bgResource);
        PlayerPrefs.SetInt(kPresetLoadingAdditive, presetsAdditive ? 1 : 0);
        PlayerPrefs.SetInt(kSomethingNew, showSomethingNew ? 1 : 0);
        PlayerPrefs.SetInt(kAutoZoom, autoZoom ? 1 : 0);
        PlayerPrefs.SetInt(kShowResults, showRollResults ? 1 : 0);
        PlayerPrefs.SetInt(kAutoOrientate, autoOrientate ? 1 : 0);
        PlayerPrefs.SetInt(kShowSoundboard, showSoundBoard ? 1 : 0);
        PlayerPrefs.SetInt(kCancelResults, basicCancelRules ? 1 : 0);

        // Save active dice
        PlayerPrefs.SetInt(kAvailableDiceCount, activeDiceTypes.Count);
        for (int i = 0; i < activeDiceTypes.Count; ++i)
        {
            PlayerPrefs.SetString(kAvailableDicePrefix + i, activeDiceTypes[i].ToString());
        }

        // Save the dice on the table
        PlayerPrefs.SetInt(kCurrentDiceCount, currentRollingDice.Count);
        for (int i = 0; i < currentRollingDice.Count; ++i)
        {
            PlayerPrefs.SetString(kCurrentDicePrefix + i, currentRollingDice[i].ToString());
        }

        // Save the sound effects
        List<AudioController.SoundEffect> activeSoundEffects = new List<AudioController.SoundEffect>(savedSounds.Keys);
        foreach (AudioController.SoundEffect effect in activeSoundEffects)
        {
            PlayerPrefs.SetString(kSoundboardPrefix + effect.ToString(), savedSounds[effect]);
        }

        // Save the saved dice
        List<string> savedPresets = new List<string>(diePresets.Keys);
        List<DieType> diceInPreset = new List<DieType>();
        // Presets are renumbered 0..Count-1 on every save, so a preset's index can change between
        // saves.
        PlayerPrefs.SetInt(kNumPresets, savedPresets.Count);
        for (int i = 0; i < savedPresets.Count; ++i)
        {
            PlayerPrefs.SetString(kPresetNamePrefix + i, savedPresets[i]);
            diceInPreset = diePresets[savedPresets[i]];
            PlayerPrefs.SetInt(kPresetNumDicePrefix + i, diceInPreset.Count);
            for (int j = 0; j < diceInPreset.Count; ++j)
            {
                PlayerPrefs.SetString(kPresetDiePrefixA + i + kPresetDiePrefixB + j, diceInPreset[j].ToString());
            }
        }

        // Writes the changes to storage immediately rather than waiting for Unity to save them
        // when the application quits.
        PlayerPrefs.Save();
    }

    //
    // SetupDefaultStartingDice
    //
    // Sets up a list of the default Standard Dice
    //
    protected void SetupDefaultStartingDice()
    {
        // Appends every type from DiceDB without clearing or sorting activeDiceTypes first.
        activeDiceTypes.AddRange(DiceDB.GetAllTypes());
    }

    //
    // SortAvailableDice
    //
    // Sorts the list of available dice
    //
    protected void SortAvailableDice()
    {
        // Sort it
        activeDiceTypes.Sort(DiceDB.SortDiceTypes);
    }
}
