// One test a job played through the menus and the device, with the example's commands (see the README).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobs
{
	[Fact]
	public void MainMenuOpensPopsClosesAndExits()
	{
		Play play = new Play();
		// Every menu check below starts from the state reached by Escape and two seconds of game
		// time.
		play.Run("key Escape", "wait 2");
		Assert.Single(play.Shown("ButtonSomethingNew"));
		play.Run("tap ButtonSomethingNew", "wait 1", "tap ButtonSettings", "wait 1");
		// Tapping ButtonSomethingNew removes that button for the rest of the test, and the check
		// after the radial menu expects it still gone.
		Assert.Empty(play.Shown("ButtonSomethingNew"));
		Assert.Single(play.Shown("MenuSettingsTitle"));
		play.Run("key Escape", "wait 1");
		Assert.Empty(play.Shown("MenuSettingsTitle"));
		play.Run("tap ButtonRoll", "wait 3");
		Assert.Empty(play.Shown("ButtonRoll"));
		// After the roll the menu controller's whole object is inactive, not just its roll button
		// hidden; the radial menu then brings the roll button back.
		Assert.False(play.Game.Scene.menuController.gameObject.activeSelf);
		play.Radial("RadialMenu");
		play.Run("wait 1");
		Assert.Single(play.Shown("ButtonRoll"));
		Assert.Empty(play.Shown("ButtonSomethingNew"));
		// Execute gives false for the exit tap, and the prefs file is read only afterwards, so
		// SomethingNew120 with value 0 must be on disk by then, in the key, tab, value form that
		// PlayerPrefs.Save writes.
		Assert.False(play.Game.Execute("tap ButtonExit"));
		Assert.Contains("SomethingNew120\t0", File.ReadAllText(play.Prefs));
	}

	[Fact]
	public void ActiveDiceTogglesATypeAndAGroup()
	{
		Play play = new Play();
		play.MainMenu();
		play.Run("tap ButtonActiveDice", "wait 1");
		// Both tap targets are looked up by At from a list name and an entry, one a die type and
		// one a group; after rolling, the add list holds 24 dice with neither of those dice among
		// them.
		play.Run("tap " + play.At("ActiveDie", "generic_d6"), "tap " + play.At("ActiveDiceGroup", "STAR WARS: REBELLION"));
		play.Run("tap BackButton", "wait 1", "tap ButtonRoll", "wait 3");
		List<string> shown = play.AddList();
		Assert.Equal(24, shown.Count);
		Assert.DoesNotContain("Generic_D6", shown);
		Assert.DoesNotContain("Rebellion_Red", shown);
		Assert.Contains("EnabledDiceCount\t24", File.ReadAllText(play.Prefs));
	}

	[Fact]
	public void SettingsAreSavedOnCloseAndApplied()
	{
		Play play = new Play();
		play.Add(DieType.Generic_D6);
		play.MainMenu();
		// 260 260 is a quarter along the shake slider (400 wide, centred at 360 260).
		play.Run("tap ButtonSettings", "wait 1", "tap PopupBackground", "tap ToggleZoom", "tap ToggleCancelResults", "tap ToggleResults",
			"tap ToggleAutoOrientate", "tap PopupSound", "tap 260 260", "tap BackButton", "wait 1");
		ApplicationSettings settings = Play.Settings;
		// The six settings are compared as one tuple, so a failure reports every value at once.
		Assert.Equal(("SPACE BATTLE", true, true, false, false, 2), (settings.BackgroundResource, settings.AutoZoom, settings.CancelResults, settings.ShowRollResults, settings.AutoOrientate, settings.SoundPack));
		// xUnit's precision argument rounds both values to two decimals, so a sensitivity within
		// about 0.005 of 1.85 passes.
		Assert.Equal(1.85f, settings.ShakeSensitivity, 2);
		string saved = File.ReadAllText(play.Prefs);
		// The saved file holds the zoom toggle as 1 and the sound pack as 2, each after its key
		// and a tab.
		Assert.Contains("AutomaticZoom\t1", saved);
		Assert.Contains("SoundPack\t2", saved);
		play.Run("tap ButtonRoll", "wait 3");
		Assert.Contains("background SpaceBattle", play.Game.ScreenText());
		// ShowRollResults was asserted false above, and this roll is expected to leave no rows.
		Assert.Empty(play.Rows());
	}

	[Fact]
	public void CreditsAndHelpOpenAndClose()
	{
		Play play = new Play();
		play.MainMenu();
		play.Run("tap ButtonCredits", "wait 1");
		Assert.Single(play.Shown("CreditsText"));
		play.Run("tap BackButton", "wait 1", "tap ButtonHelp", "wait 1");
		Assert.Empty(play.Shown("CreditsText"));
		Assert.Single(play.Shown("HelpTopic1"));
		play.Run("tap BackButton", "wait 1");
		Assert.Empty(play.Shown("HelpTopic1"));
		Assert.Single(play.Shown("ButtonRoll"));
	}

	[Fact]
	public void ActionsPlayThePacksSoundsAndNoneIsSilent()
	{
		Play play = new Play();
		// Log lines before this mark are left out, so the checks see only what the following
		// actions produced.
		int mark = play.Log.Count;
		play.Run("tap AddDie-Generic_D6", "key Escape", "wait 2");
		Assert.Contains("Sound: RadialOff", play.Since(mark));
		Assert.Contains("Sound: DoorClose02", play.Since(mark));
		Assert.Contains("Music: Ambient", play.Since(mark));
		play.Run("tap ButtonSomethingNew", "wait 1", "tap ButtonRoll", "wait 3");
		// The pack is switched in code rather than through the settings menu, and the mark is
		// taken again afterwards, so the silent check covers only actions after the switch.
		AudioController.Instance.SetSoundPack(AudioController.SoundPack.NONE);
		mark = play.Log.Count;
		play.Run("tap AddDie-Generic_D8", "key Escape", "wait 2", "tap ButtonRoll", "wait 3");
		Assert.DoesNotContain(play.Since(mark), line => line.StartsWith("Sound:") || line.StartsWith("Music:"));
	}

	[Fact]
	public void EverythingComesBackAfterQuitAndRestart()
	{
		Play play = new Play();
		play.Run("tap AddDie-Generic_D8");
		play.Settle();
		ApplicationSettings settings = Play.Settings;
		settings.AutoZoom = true;
		// These settings are changed in code just before quitting; the restart from the same prefs
		// file then expects the table die, the active dice, the preset and the sound name back.
		settings.ActiveDice = new List<DieType> { DieType.Generic_D8, DieType.Generic_D4 };
		settings.Presets = new Dictionary<string, List<DieType>> { { "P", new List<DieType> { DieType.Generic_D4 } } };
		settings.Sounds[AudioController.SoundEffect.Soundboard_Button1] = "Beep";
		play.Run("quit");
		Play again = new Play(play.Prefs);
		again.Run("wait 1");
		Assert.Equal(new[] { DieType.Generic_D8 }, again.Table.Select(die => die.dieType));
		// The add list comes back as D4 then D8 although ActiveDice was set as D8 then D4, so its
		// order does not follow that setting's order.
		Assert.Equal(new[] { "Generic_D4", "Generic_D8" }, again.AddList());
		Assert.True(settings.AutoZoom);
		Assert.Equal(new[] { DieType.Generic_D4 }, settings.Presets["P"]);
		Assert.Equal("Beep", settings.Sounds[AudioController.SoundEffect.Soundboard_Button1]);
	}

	[Fact]
	public void UpsideDownForOverASecondTurnsTheScreen()
	{
		Play play = new Play();
		// 0.8 s upside down is too short and 1.3 s in total is enough, so the turn comes somewhere
		// between those two times.
		play.Run("tilt PortraitUpsideDown", "wait 0.8");
		Assert.EndsWith("orientation Portrait", play.Game.ScreenText());
		play.Run("wait 0.5");
		Assert.EndsWith("orientation PortraitUpsideDown", play.Game.ScreenText());
		Assert.Contains("Screen orientation: PortraitUpsideDown", play.Log);
		play.Run("tilt Portrait", "wait 1.5");
		Assert.EndsWith("orientation Portrait", play.Game.ScreenText());
		// A flat reading on the way cancels the wait; it starts again when the device tips back.
		play.Run("tilt PortraitUpsideDown", "wait 0.5", "tilt FaceUp", "wait 0.1", "tilt PortraitUpsideDown", "wait 1.5");
		Assert.EndsWith("orientation PortraitUpsideDown", play.Game.ScreenText());
	}

	[Fact]
	public void SceneParts()
	{
		Play play = new Play();
		DieBase die = play.Add(DieType.Generic_D6)[0];
		// 1280 by 720 gives 0.75 × 1.778 ≈ 1.333; precision 3 rounds both values to three decimals
		// before comparing.
		Assert.Equal(0.75f * 1280f / 720f, play.Game.Find("BackgroundCamera").GetComponent<Camera>().orthographicSize, 3);
		Assert.Equal(-6.031f, play.Game.Find("West").transform.position.x, 2);
		Assert.Equal(9.308f, play.Game.Find("North").transform.position.y, 2);
		Transform shadow = die.shadowing.transform;
		Assert.Equal(2f, shadow.position.z, 3);
		Assert.Equal(3.05f, shadow.localScale.x, 2);
		play.MainMenu();
		Transform menuDie = play.Game.Find("MenuDie").transform;
		Quaternion before = menuDie.rotation;
		play.Run("tap ButtonHelp", "wait 1");
		// For unit quaternions the absolute dot product is the cosine of half the angle between
		// them, so below 0.99 means the menu die turned by more than about 16 degrees while help
		// opened.
		Assert.True(Mathf.Abs(Quaternion.Dot(before, menuDie.rotation)) < 0.99f);
		// Every vertex colour must be 194/255 ≈ 0.761 red, with no green or blue and full alpha.
		Assert.All(menuDie.GetComponent<MeshFilter>().mesh.colors, color => Assert.Equal(new Color(194f / 255f, 0f, 0f, 1f), color));
		int mark = play.Log.Count;
		play.Run("tap HelpTopic1");
		// The tap on the help topic adds exactly one log line, the die-limit sound.
		Assert.Equal(new[] { "Sound: DieLimitReached" }, play.Since(mark));
	}

	[Fact]
	public void DebugTestLogsHowOftenEachFaceCameUp()
	{
		Play play = new Play();
		play.Game.Find("DiceController").GetComponent<DiceController>().DebugTest();
		// 1800 s of game time come first; the loop then adds 10 s at a time until the report
		// appears or Time.time reaches 2400, so at most about 60 more waits.
		play.Game.Wait(1800);
		// 500 rolls take about 1760 s of game time; a few slow ones may take longer.
		while (!play.Log.Any(line => line.StartsWith("Simulation Done")) && Time.time < 2400f)
			play.Game.Wait(10);
		string report = play.Log.Last(line => line.StartsWith("Simulation Done"));
		// Each report line starting with "Result: " is split on spaces; word 1 is taken as the
		// face and word 3 as its count.
		var faces = report.Split('\n').Where(line => line.StartsWith("Result: ")).Select(line => line.Split(' ')).ToList();
		// Faces must be exactly 1 through 20 in order, and their counts must add up to 8 × 500 =
		// 4000.
		Assert.Equal(Enumerable.Range(1, 20), faces.Select(words => int.Parse(words[1])));
		Assert.Equal(8 * 500, faces.Sum(words => int.Parse(words[3])));
	}
}
