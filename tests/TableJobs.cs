// One test a job played on the table, with the example's commands (see the README).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TableJobs
{
	/// <summary>
	/// Sorted by name so the checks do not depend on the order dice sit in the table.
	/// </summary>
	static List<string> Types(Play play) => play.Table.Select(die => die.dieType.ToString()).OrderBy(type => type).ToList();

	[Fact]
	public void StartOpensTheSavedTable()
	{
		string prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, "i\tEnabledDiceCount\t2\ns\tEnabledDie_0\tGeneric_D20\ns\tEnabledDie_1\tXWing_Attack\n"
			+ "s\tBackgroundResource\tVADER\ni\tCurrentDiceCount\t1\ns\tCurrentDie_0\tGeneric_D8\n");
		Play play = new Play(prefs);
		play.Run("wait 1");
		// XWing_Attack comes first although Generic_D20 was stored first.
		Assert.Equal(new[] { "XWing_Attack", "Generic_D20" }, play.AddList());
		Assert.Equal(new[] { "Generic_D8" }, Types(play));
		// The stored "VADER" is read back from the screen as "background Vader".
		Assert.Contains("background Vader", play.Game.ScreenText());
	}

	[Fact]
	public void TappingATypeAddsADieUpTo20()
	{
		Play play = new Play();
		play.Run("tap AddDie-Generic_D6");
		play.Settle();
		Assert.Equal(new[] { "Generic_D6" }, Types(play));
		// Added straight to the controller to reach 20 without twenty taps.
		for (int i = 0; i < 19; ++i)
			play.Dice.AddDieOfType(DieType.Generic_D4);
		play.Run("tap AddDie-Generic_D6", "wait 0.5");
		Assert.Equal(20, play.Table.Count);
		Assert.Single(play.Shown("DialogMaxDice"));
		play.Run("tap DialogMaxDice");
		Assert.Empty(play.Shown("DialogMaxDice"));
	}

	[Fact]
	public void RollSumsTheUpwardFacesOfTheRolledDice()
	{
		Play play = new Play();
		List<DieBase> dice = play.Add(DieType.Generic_D6, DieType.Generic_D8);
		play.Radial("RadialRoll");
		Assert.All(dice, die => Assert.Null(die.Result));
		play.Settle();
		// Two dice give a single number row holding the sum of both first results.
		Assert.Equal(new[] { dice.Sum(die => die.Result.results[0].resultValue).ToString() }, play.Rows());
		// A forward z above 0.999 means the resting face is within about 2.6 degrees of facing the
		// camera.
		Assert.All(dice, die => Assert.True(die.Result.transform.forward.z > 0.999f));
		DieSide kept = dice[0].Result;
		// With one die selected a roll rolls only that die: the other keeps its very same result
		// side while the rolled one is cleared.
		dice[1].SetSelected(true);
		play.Radial("RadialRoll");
		Assert.Same(kept, dice[0].Result);
		Assert.Null(dice[1].Result);
	}

	[Fact]
	public void ShakingAboveTheSensitivityRollsOnceIn15Seconds()
	{
		Play play = new Play();
		DieBase die = play.Add(DieType.Generic_D6)[0];
		// JEDI prints "Sound: swish" when a shake rolls, which the counts below use.
		AudioController.Instance.SetSoundPack(AudioController.SoundPack.JEDI);
		int mark = play.Log.Count;
		play.Run("shake 1 1 1");
		Assert.Equal(DieBase.DieState.Rest, die.curState);
		// The second strong shake, half a second later, rolls nothing more, so only one swish is
		// printed.
		play.Run("shake 0 3 0", "wait 0.5", "shake 0 3 0");
		Assert.Single(play.Since(mark), "Sound: swish");
		play.Settle();
		play.Run("shake 0 0 -3");
		Assert.Equal(2, play.Since(mark).Count(line => line == "Sound: swish"));
		play.Settle();
		// With sensitivity 0 even the strongest shake leaves the die at rest.
		Play.Settings.ShakeSensitivity = 0f;
		play.Run("shake 9 9 9");
		Assert.Equal(DieBase.DieState.Rest, die.curState);
	}

	[Fact]
	public void TapDoubleTapAndHoldSelect()
	{
		Play play = new Play();
		List<DieBase> dice = play.Add(DieType.Generic_D6, DieType.Generic_D8);
		// Set apart so a tap by name lands on one die only.
		Play.Place(dice[0], -2f, 0f);
		Play.Place(dice[1], 2f, 0f);
		play.Run("tap Generic_D6");
		Assert.Equal(new[] { true, false }, dice.Select(die => die.Selected));
		// The waits keep the second tap from counting as a double tap, so it toggles the D6 off.
		play.Run("wait 1", "tap Generic_D6", "wait 1");
		Assert.False(dice[0].Selected);
		// A double tap on the D8 leaves both dice selected.
		play.Run("tap Generic_D8", "tap Generic_D8", "wait 1");
		Assert.Equal(new[] { true, true }, dice.Select(die => die.Selected));
		// Holding the D6 selects it and deselects the D8.
		play.Run("tap Generic_D6", "wait 1", "hold Generic_D6 1");
		Assert.Equal(new[] { true, false }, dice.Select(die => die.Selected));
		// A second finger that slides a little on the D8 while the first holds the D6 taps it.
		Vector2 held = play.Game.ScreenPoint("Generic_D6").Value, tapped = play.Game.ScreenPoint("Generic_D8").Value;
		play.Run("wait 1");
		foreach (var (phase, slide) in new[] { (TouchPhase.Began, 0f), (TouchPhase.Moved, 5f), (TouchPhase.Moved, 10f), (TouchPhase.Ended, 10f) })
		{
			// Finger 0 stays Stationary on the D6 while finger 1 begins, slides 5 then 10 pixels
			// and ends; in the last frame both fingers end.
			Input.touches = new[] { new Touch { fingerId = 0, position = held, phase = phase == TouchPhase.Moved ? TouchPhase.Stationary : phase },
				new Touch { fingerId = 1, position = new Vector2(tapped.x + slide, tapped.y), phase = phase } };
			play.Game.Step();
		}
		// Cleared so later frames see no finger left down.
		Input.touches = new Touch[0];
		Assert.Equal(new[] { false, true }, dice.Select(die => die.Selected));
	}

	[Fact]
	public void DraggedDieIsThrownAndLands()
	{
		Play play = new Play();
		// Each die is thrown from the depth where its roll left it, which differs from die to die by a
		// rounding, so several are thrown.
		foreach (DieBase die in play.Add(DieType.Generic_D4, DieType.Generic_D6, DieType.Generic_D8, DieType.Generic_D10, DieType.Generic_D12, DieType.Generic_D20))
		{
			Play.Place(die, -2f, -4f);
			// Dragged from lower left towards the upper screen point, the die leaves the hand
			// moving faster than 1 unit per second.
			play.Run("drag " + die.dieType + " 500 900");
			Assert.Equal(DieBase.DieState.Dropping, die.curState);
			Assert.True(die.GetComponent<Rigidbody>().velocity.magnitude > 1f);
			play.Settle();
			Assert.True(die.transform.position.x > 0f && die.transform.position.y > 0f);
			// Whatever depth it was thrown from, the die comes to rest at z -1 to two decimals.
			Assert.Equal(-1f, die.transform.position.z, 2);
			Assert.False(die.Selected);
		}
	}

	[Fact]
	public void TappingAResultRowTogglesItsDice()
	{
		Play play = new Play();
		List<DieBase> dice = play.Add(DieType.Generic_D6, DieType.SWRPG_Force);
		play.Run("tap ResultRow#1");
		Assert.Equal(new[] { true, false }, dice.Select(die => die.Selected));
		// The wait keeps the second tap on the row from being a double tap, so it deselects the D6
		// again.
		play.Run("wait 1", "tap ResultRow#1");
		Assert.False(dice[0].Selected);
	}

	[Fact]
	public void DeleteRemovesTheSelectedOrAll()
	{
		Play play = new Play();
		List<DieBase> dice = play.Add(DieType.Generic_D6, DieType.Generic_D8, DieType.Generic_D20);
		dice[1].SetSelected(true);
		dice[2].SetSelected(true);
		// Only the selected D8 and D20 go, and the results list keeps the D6's number.
		play.Radial("RadialDelete");
		Assert.Equal(new[] { "Generic_D6" }, Types(play));
		Assert.Equal(new[] { dice[0].Result.results[0].resultValue.ToString() }, play.Rows());
		// With nothing selected the same button removes every die and empties the list.
		play.Radial("RadialDelete");
		Assert.Empty(play.Table);
		Assert.Empty(play.Rows());
	}

	[Fact]
	public void ZoomChangesTheViewAndHidesTheTableUI()
	{
		Play play = new Play();
		play.Add(DieType.Generic_D6);
		play.Radial("RadialZoom");
		Assert.Equal(14f, play.Game.Scene.diceCamera.fieldOfView, 2);
		Assert.Empty(play.AddList());
		Assert.Empty(play.Rows());
		play.Radial("RadialZoom");
		Assert.Equal(20f, play.Game.Scene.diceCamera.fieldOfView, 2);
		// 27 is the count of die types active by default.
		Assert.Equal(27, play.AddList().Count);
		Assert.Single(play.Rows());
		// Zooming out before the list has slid away keeps it shown.
		play.Dice.ZoomIn();
		play.Game.Wait(0.1f);
		play.Dice.ZoomOut();
		play.Game.Wait(1f);
		Assert.Equal(27, play.AddList().Count);
		Play.Settings.AutoZoom = true;
		// With AutoZoom on, rolling zooms in by itself.
		play.Radial("RadialRoll");
		Assert.Equal(14f, play.Game.Scene.diceCamera.fieldOfView, 2);
	}

	[Fact]
	public void ModifyResultTurnsTheSelectedDice()
	{
		Play play = new Play();
		DieBase die = play.Add(DieType.IA_Red)[0];
		Play.Turn(die, "IA_Damage");
		play.Run("tap IA_Red", "wait 1");
		play.Radial("RadialEdit");
		// Side-1 to Side-5 are probed, but only four show a face, each as "symbol count" pairs.
		Assert.Equal(new[] { "IA_Damage 1", "IA_Damage 2", "IA_Damage 3", "IA_Damage 2, IA_Surge 1" }, Enumerable.Range(1, 5).SelectMany(n => play.Shown("Side-" + n)));
		play.Run("tap Side-4", "wait 1");
		// Picking a side closes the list and turns the die to that side.
		Assert.Empty(play.Shown("Side-1"));
		Assert.Equal("IA_Damage=2 IA_Surge", Play.Face(die.Result));
		Assert.Equal(new[] { "IA_Damage 2", "IA_Surge 1" }, play.Rows());
	}

	[Fact]
	public void PresetsSaveLoadToggleAdditiveAndDelete()
	{
		Play play = new Play();
		play.Add(DieType.Generic_D6, DieType.Generic_D8);
		play.Radial("RadialPresets");
		play.Run("tap PresetSave", "tap PresetName", "type Duo", "tap PresetConfirm");
		Assert.Equal(new[] { "Duo" }, play.Shown("Preset-Duo"));
		// A D20 is added so the loaded preset can be seen to replace the table.
		play.Run("tap PresetClose", "wait 1", "tap AddDie-Generic_D20");
		play.Settle();
		play.Radial("RadialPresets");
		play.Run("tap Preset-Duo", "wait 2");
		play.Settle();
		// Additive loading is off by default, so the D20 is gone.
		Assert.Equal(new[] { "Generic_D6", "Generic_D8" }, Types(play));
		play.Radial("RadialPresets");
		// Additive loading is switched on, then Duo is deleted through the delete mode and its
		// confirm dialog.
		play.Run("tap PresetAdditive", "tap PresetDelete", "tap Preset-Duo", "tap DeleteConfirm");
		Assert.True(Play.Settings.AdditivePresetLoading);
		Assert.Empty(play.Shown("Preset-Duo"));
		Assert.Empty(Play.Settings.Presets);
	}
}
