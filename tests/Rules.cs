// The rules the jobs rest on, related cases grouped in one theory each.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Rules
{
	/// <summary>
	/// With cancelling on, the X-Wing hit and miss, the SWRPG success against failure and advantage
	/// against threat, and the IA Surge against Evade all cancel, and the one Block takes one of
	/// the two Damage, leaving only "IA_Damage 1"; with it off every symbol gets a row, threat
	/// shown as swrpg_bane.
	/// </summary>
	const string Even = "XWing_Defense:XWING_Miss|XWing_Attack:XWING_Hit|SWRPG_Boost:SWRPG_Success SWRPG_Advantage|SWRPG_Difficulty:SWRPG_Failure SWRPG_Threat"
		+ "|IA_Red:IA_Damage=2 IA_Surge|IA_White:IA_Block IA_Evade";

	/// <summary>
	/// Dice given as TYPE:FACE separated by '|' are added and turned to those faces; the results
	/// list then shows rows (a number, or "sprite quantity") in its order.
	/// </summary>
	[Theory]
	[InlineData(false, "Generic_D100:Number=30|Generic_D10:Number=10", "30")]
	[InlineData(false, "Generic_D100:Number=0|Generic_D10:Number=10", "100")]
	[InlineData(false, "Generic_D100:Number=30|Generic_D10:Number=10|Generic_D10:Number=7", "37")]
	[InlineData(false, "XWing_Attack:EMPTY|SWRPG_Boost:EMPTY|XWing_Attack:XWING_Hit", "xwing_hit 1")]
	[InlineData(true, "XWing_Defense:XWING_Miss|XWing_Defense:XWING_Miss|XWing_Attack:XWING_Hit|XWing_Attack:XWING_CritHit|XWing_Attack:XWING_CritHit", "xwing_crit 1")]
	[InlineData(true, "XWing_Defense:XWING_Miss|XWing_Attack:XWING_Hit|XWing_Attack:XWING_Hit|XWing_Attack:XWING_CritHit", "xwing_hit 1, xwing_crit 1")]
	[InlineData(true, "SWRPG_Boost:SWRPG_Advantage SWRPG_Advantage|SWRPG_Setback:SWRPG_Threat|SWRPG_Difficulty:SWRPG_Threat SWRPG_Threat", "swrpg_bane 1")]
	[InlineData(true, "SWRPG_Proficiency:SWRPG_CritSuccess|SWRPG_Challenge:SWRPG_CritFail|SWRPG_Difficulty:SWRPG_Failure SWRPG_Failure|SWRPG_Ability:SWRPG_Success",
		"swrpg_failure 1, swrpg_critsuccess 1, swrpg_critfailure 1")]
	[InlineData(true, "IA_Red:IA_Damage=3|IA_Black:IA_Block=2|IA_Yellow:IA_Surge|IA_Yellow:IA_Surge|IA_White:IA_Evade", "IA_Damage 1, IA_Surge 1")]
	[InlineData(true, "IA_Red:IA_Damage=2 IA_Surge|IA_Black:IA_Block=3|IA_White:IA_Evade", "IA_Block 1")]
	[InlineData(true, Even, "IA_Damage 1")]
	[InlineData(false, Even, "swrpg_success 1, swrpg_failure 1, swrpg_advantage 1, swrpg_bane 1, xwing_hit 1, xwing_miss 1, IA_Block 1, IA_Damage 2, IA_Evade 1, IA_Surge 1")]
	public void Totals(bool cancelResults, string dice, string rows)
	{
		Play play = new Play();
		// The setting is changed after the game has started but before any die is added, so the
		// first results list is already built with it.
		Play.Settings.CancelResults = cancelResults;
		string[][] specs = dice.Split('|').Select(spec => spec.Split(':')).ToArray();
		// Pairs table[i] with specs[i], so it relies on Table listing the dice in the order they
		// were added.
		List<DieBase> table = play.Add(specs.Select(spec => System.Enum.Parse<DieType>(spec[0])).ToArray());
		for (int i = 0; i < specs.Length; ++i)
			Play.Turn(table[i], specs[i][1]);
		// Turning is not instant; the second lets the dice lie flat and the results list catch up.
		play.Game.Wait(1f);
		// The percentile cases show a D10 at 10 counting as zero beside the D100: 30 with 10 gives
		// 30, 00 with 10 gives 100, and 30 with 10 and 7 gives 37; EMPTY faces add no row.
		Assert.Equal(rows, string.Join(", ", play.Rows()));
	}

	/// <summary>
	/// Presets and sounds are sorted by key so the dictionaries' own order cannot change the
	/// string.
	/// </summary>
	static string Dump(ApplicationSettings settings) => string.Join(" ", settings.SoundPack, settings.ShowSoundBoard, settings.ShakeSensitivity, settings.BackgroundResource,
		settings.AutoZoom, settings.ShowRollResults, settings.AutoOrientate, settings.SomethingNew, settings.CancelResults, settings.AdditivePresetLoading)
		+ " active=" + string.Join(",", settings.ActiveDice) + " table=" + string.Join(",", settings.CurrentDice)
		+ " presets=" + string.Join(",", settings.Presets.OrderBy(preset => preset.Key).Select(preset => preset.Key + ":" + string.Join("+", preset.Value)))
		+ " sounds=" + string.Join(",", settings.Sounds.OrderBy(sound => sound.Key).Select(sound => sound.Key + ":" + sound.Value));

	/// <summary>
	/// Settings loaded from a store: an empty one gives the defaults; names that no longer parse are
	/// left out (active and table dice match any case, preset dice only the exact name).
	/// </summary>
	[Theory]
	[InlineData("", "1 False 2 REBEL False True True True False False active=Rebellion_Red,Rebellion_Black,IA_Black,IA_Blue,IA_Red,IA_White,IA_Green,IA_Yellow,"
		+ "ARM_Red,ARM_Black,ARM_Blue,SWRPG_Boost,SWRPG_Setback,SWRPG_Ability,SWRPG_Difficulty,SWRPG_Proficiency,SWRPG_Challenge,SWRPG_Force,XWing_Attack,XWing_Defense,"
		+ "Generic_D4,Generic_D6,Generic_D8,Generic_D10,Generic_D12,Generic_D20,Generic_D100 table= presets= sounds=")]
	[InlineData("i EnabledDiceCount 3|s EnabledDie_0 generic_d6|s EnabledDie_1 Generic_D7|s EnabledDie_2 XWing_Attack|i NumPresets 1|s PresetName_0 P|i PresetDiceCount_0 3"
		+ "|s Preset_0_Die_0 Generic_D6|s Preset_0_Die_1 Generic_D7|s Preset_0_Die_2 generic_d8|i CurrentDiceCount 2|s CurrentDie_0 Generic_D7|s CurrentDie_1 Generic_D6",
		"1 False 2 REBEL False True True True False False active=XWing_Attack,Generic_D6 table=Generic_D6 presets=P:Generic_D6 sounds=")]
	public void SettingsLoadedFromAStore(string stored, string loaded)
	{
		string prefs = Path.GetTempFileName();
		// The store holds one "type<TAB>key<TAB>value" entry per line, so "i EnabledDiceCount
		// 3|..." becomes an int entry on its own line.
		File.WriteAllText(prefs, stored.Replace(' ', '\t').Replace('|', '\n'));
		// The path must be set before the settings object is built, because the constructor reads
		// the store.
		PlayerPrefs.FilePath = prefs;
		// In the second case "generic_d6" is kept as an active die while "Generic_D7" is dropped
		// everywhere, the preset keeps only Generic_D6, and active dice come out in the default
		// list's order, not the stored one.
		Assert.Equal(loaded, Dump(new ApplicationSettings()));
	}

	/// <summary>
	/// After a change from the standard pack, each loaded clip is counted once per effect that uses
	/// it, and the old pack's clips are unloaded.
	/// </summary>
	[Theory]
	[InlineData(AudioController.SoundPack.DROID, "RadialButton", 6)]
	[InlineData(AudioController.SoundPack.DICEONLY, "sw_click2", 3)]
	[InlineData(AudioController.SoundPack.NONE, "sw_click2", 0)]
	public void SoundPackClipsAreCountedAndUnloaded(AudioController.SoundPack pack, string clip, int count)
	{
		new Play();
		AudioController audio = AudioController.Instance;
		// The clips of the pack loaded at start, each once.
		List<AudioClip> before = audio.dictSoundLibrary.Values.Distinct().ToList();
		audio.SetSoundPack(pack);
		// How many effects point at each clip; the reference counts must equal these exactly, so
		// no old clip may keep a count.
		var uses = audio.dictSoundLibrary.Values.GroupBy(loaded => loaded).ToDictionary(group => group.Key, group => group.Count());
		Assert.Equal(uses, audio.dictAudioRefCount);
		// Under DROID six effects share RadialButton, under DICEONLY three share sw_click2, and
		// NONE loads none.
		Assert.Equal(count, audio.dictAudioRefCount.Where(entry => entry.Key.name == clip).Sum(entry => entry.Value));
		// The test takes a different object from Resources.Load as the sign that the old clip was
		// unloaded.
		Assert.All(before, old => Assert.NotSame(old, Resources.Load("Audio/SFx/" + old.name)));
	}

	/// <summary>
	/// An effect played twice, frames apart, sounds this many times.
	/// </summary>
	[Theory]
	[InlineData(AudioController.SoundPack.STANDARD, AudioController.SoundEffect.RollStarted, 5, 0)]
	[InlineData(AudioController.SoundPack.STANDARD, AudioController.SoundEffect.DieSelected, 2, 1)]
	[InlineData(AudioController.SoundPack.STANDARD, AudioController.SoundEffect.DieSelected, 4, 2)]
	public void EffectsPlayed(AudioController.SoundPack pack, AudioController.SoundEffect effect, int frames, int plays)
	{
		Play play = new Play();
		AudioController.Instance.SetSoundPack(pack);
		int mark = play.Log.Count;
		AudioController.Instance.PlaySFx(effect);
		// The gap between the two calls; DieSelected two frames apart sounds once, four frames
		// apart twice, and RollStarted under STANDARD prints no sound line.
		play.Game.Step(frames);
		AudioController.Instance.PlaySFx(effect);
		Assert.Equal(plays, play.Since(mark).Count(line => line.StartsWith("Sound: ")));
	}

	/// <summary>
	/// Builds a side from words of TYPE or TYPE=VALUE, value 1 when omitted, so "IA_Damage=2
	/// IA_Surge" gives (IA_Damage, 2) and (IA_Surge, 1).
	/// </summary>
	static DieSide Side(string face)
	{
		DieSide side = new GameObject("Side").AddComponent<DieSide>();
		side.results = face.Split(' ').Select(result => result.Split('='))
			.Select(parts => new DieResult(System.Enum.Parse<DieResultType>(parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : 1)).ToList();
		return side;
	}

	/// <summary>
	/// Equality ignores result order but not counts or values, while CompareTo still orders such
	/// sides: "Success Advantage" against "Advantage Success" is equal yet gives -1.
	/// </summary>
	[Theory]
	[InlineData("Number=3", "Number=3", true, 0)]
	[InlineData("SWRPG_Success SWRPG_Advantage", "SWRPG_Advantage SWRPG_Success", true, -1)]
	[InlineData("SWRPG_Success SWRPG_Success", "SWRPG_Success SWRPG_Advantage", false, -1)]
	[InlineData("SWRPG_Advantage", "SWRPG_Advantage SWRPG_Advantage", false, -1)]
	[InlineData("IA_Damage=2 IA_Surge", "IA_Damage IA_Surge", false, 1)]
	public void SidesCompareAsMultisets(string face, string other, bool equal, int order)
	{
		DieSide a = Side(face), b = Side(other);
		Assert.Equal(equal, a.ValueEquals(b));
		Assert.Equal(equal, b.ValueEquals(a));
		// Both directions are checked so the ordering must be antisymmetric: if a sorts before b,
		// b sorts after a.
		Assert.Equal(order, System.Math.Sign(a.CompareTo(b)));
		Assert.Equal(-order, System.Math.Sign(b.CompareTo(a)));
	}

	/// <summary>
	/// Rolled dice click against each other and come to rest apart.
	/// </summary>
	[Fact]
	public void RolledDiceMeetAndRestApart()
	{
		Play play = new Play();
		List<DieBase> dice = play.Add(Enumerable.Repeat(DieType.Generic_D6, 6).ToArray());
		int mark = play.Log.Count;
		play.Radial("RadialRoll");
		play.Settle();
		Assert.Contains(play.Since(mark), line => line == "Sound: sw_click1" || line == "Sound: sw_click3");
		// Positions are cut to the table plane by the Vector2 cast, so only x,y spread counts;
		// each pair must lie over 1.5 units apart.
		Assert.All(dice, die => Assert.All(dice.Where(other => other != die), other => Assert.True(((Vector2)(die.transform.position - other.transform.position)).magnitude > 1.5f)));
	}

	/// <summary>
	/// With onTable dice, loading a preset of five more leaves this many on the table, or shows the
	/// max-dice dialog.
	/// </summary>
	[Theory]
	[InlineData(15, 20, false)]
	[InlineData(16, 16, true)]
	public void TwentyDiceCapOnAdditivePresets(int onTable, int dice, bool dialog)
	{
		Play play = new Play();
		for (int i = 0; i < onTable; ++i)
			play.Dice.AddDieOfType(DieType.Generic_D4);
		Play.Settings.AdditivePresetLoading = true;
		Play.Settings.Presets = new Dictionary<string, List<DieType>> { { "Cap", Enumerable.Repeat(DieType.Generic_D6, 5).ToList() } };
		play.Dice.LoadPreset("Cap");
		play.Game.Wait(1.5f);
		// 15 plus 5 reaches the cap of 20 exactly; 16 plus 5 would be 21, so none of the preset is
		// added and the table stays at 16.
		Assert.Equal(dice, play.Table.Count);
		Assert.Equal(dialog, play.Shown("DialogMaxDice").Count == 1);
	}
}
