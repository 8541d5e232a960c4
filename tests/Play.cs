// Shared by the tests: a game on its own prefs file with the lines it prints, its screen read back,
// and waits until the dice rest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly Game Game;
	public readonly List<string> Log = new List<string>();
	public readonly string Prefs;

	/// <summary>
	/// Starts a phone game on prefs (a fresh empty file by default).
	/// </summary>
	public Play(string prefs = null)
	{
		Prefs = prefs ?? Path.GetTempFileName();
		Game = new Game(prefsPath: Prefs, output: Log.Add);
		Game.Start();
	}

	public DiceController Dice => Game.Scene.diceController;
	public static ApplicationSettings Settings => ApplicationSettings.Instance;

	/// <summary>
	/// Runs example commands; a target that is not there fails the test.
	/// </summary>
	public void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			int count = Log.Count;
			Game.Execute(line);
			Assert.DoesNotContain(Log.Skip(count), printed => printed.StartsWith("No target") || printed.StartsWith("Bad command"));
		}
	}

	/// <summary>
	/// What was printed since mark (a Log count).
	/// </summary>
	public List<string> Since(int mark) => Log.Skip(mark).ToList();

	/// <summary>
	/// The dice on the table, leaving out those being deleted.
	/// </summary>
	public List<DieBase> Table => EngineHost.AllGameObjects.Where(gameObject => gameObject.activeInHierarchy)
		.Select(gameObject => gameObject.GetComponent<DieBase>()).Where(die => die != null && die.curState != DieBase.DieState.Destroying).ToList();

	/// <summary>
	/// Adds dice of these types, then waits until they rest.
	/// </summary>
	public List<DieBase> Add(params DieType[] types)
	{
		foreach (DieType type in types)
		{
			Dice.AddDieOfType(type);
		}
		Settle();
		return Table;
	}

	/// <summary>
	/// Waits until every die rests with a result (at most 10 s), then until they have turned flat
	/// and the results list has followed.
	/// </summary>
	public void Settle()
	{
		for (int frame = 0; frame < 300 && Table.Any(die => die.curState != DieBase.DieState.Rest || die.Result == null); ++frame)
		{
			Game.Step();
		}
		Assert.All(Table, die => Assert.Equal(DieBase.DieState.Rest, die.curState));
		Game.Wait(1f);
	}

	/// <summary>
	/// Opens the radial menu on the table's bottom edge where no die lies (zoomed in, dice reach
	/// it), and taps one of its buttons.
	/// </summary>
	public void Radial(string button)
	{
		Vector3 free = new[] { 360f, 120f, 600f }.SelectMany(x => new[] { new Vector3(x, 150f, 0f), new Vector3(x, 50f, 0f) })
			.First(point => Dice.GetDieForRay(Game.Scene.diceCamera.ScreenPointToRay(point)) == null);
		Run("tap " + free.x + " " + free.y, "wait 1", "tap " + button, "wait 1");
	}

	/// <summary>
	/// Opens the main menu from the table and dismisses the "something new" dialog.
	/// </summary>
	public void MainMenu() => Run("key Escape", "wait 2", "tap ButtonSomethingNew", "wait 1");

	/// <summary>
	/// Moves a die across the table, keeping the depth at which its roll left it.
	/// </summary>
	public static void Place(DieBase die, float x, float y) => die.transform.position = new Vector3(x, y, die.transform.position.z);

	/// <summary>
	/// Turns a die at rest to its first side showing face ("Number=4", "IA_Damage=2 IA_Surge").
	/// </summary>
	public static void Turn(DieBase die, string face)
	{
		DieSide side = die.Sides.Find(candidate => Face(candidate) == face);
		Assert.NotNull(side);
		die.RotateToSide(side);
	}

	public static string Face(DieSide side) => string.Join(" ", side.results.Select(result => result.resultType + (result.resultValue != 1 || result.resultType == DieResultType.Number ? "=" + result.resultValue : "")));

	/// <summary>
	/// The screen's lines as (kind, name, content, the words after the content).
	/// </summary>
	public List<(string kind, string name, string content, string[] rest)> Screen()
	{
		var lines = new List<(string, string, string, string[])>();
		foreach (string line in Game.ScreenText().Split('\n'))
		{
			string[] words = line.Split(' ');
			int open = line.IndexOf('"'), close = line.LastIndexOf('"');
			if (open < 0)
			{
				lines.Add((words[0], words[1], words[words.Length - 1], new string[0]));
				continue;
			}
			lines.Add((words[0], words[1], line.Substring(open + 1, close - open - 1), line.Substring(close + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries)));
		}
		return lines;
	}

	/// <summary>
	/// The contents shown for widgets of this name (a clone's too).
	/// </summary>
	public List<string> Shown(string name) => Screen().Where(line => line.kind == "ui" && (line.name == name || line.name == name + "(Clone)")).Select(line => line.content).ToList();

	/// <summary>
	/// The die types of the add-dice list, as shown.
	/// </summary>
	public List<string> AddList() => Screen().Where(line => line.name.StartsWith("AddDie-")).Select(line => line.name.Substring(7)).ToList();

	/// <summary>
	/// "X Y" of the shown widget of this name with this content.
	/// </summary>
	public string At(string name, string content)
	{
		var line = Screen().First(candidate => (candidate.name == name || candidate.name == name + "(Clone)") && candidate.content == content);
		return line.rest[0] + " " + line.rest[1];
	}

	/// <summary>
	/// The results list as shown: a number row as its number, a symbol row as "sprite quantity".
	/// </summary>
	public List<string> Rows()
	{
		var rows = new List<string>();
		string symbol = null;
		foreach (var line in Screen())
		{
			if (line.name == "ResultNumber")
				rows.Add(line.content);
			else if (line.name == "SymbolIcon")
				symbol = line.content;
			else if (line.name == "ResultQty" && symbol != null)
				rows.Add(symbol + " " + line.content);
		}
		return rows;
	}
}
