// The example's host: plays the engine's part for one run of the game. It builds the scene, drives the
// player loop in frames of 1/30 s of game time, turns the commands of the README into touches, keys and
// device input, and prints what the screen shows. Program.cs and the tests use it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Game
{
	public const float kFrameTime = 1f / 30f;
	const int kDragFrames = 10;

	readonly int width;
	readonly int height;
	readonly float dpi;
	readonly string prefsPath;
	readonly Action<string> output;

	public Scene Scene { get; private set; }

	/// <summary>
	/// A phone in portrait by default. prefsPath is the PlayerPrefs file (a missing one starts empty);
	/// null keeps the prefs in memory, as the previous game in this process left them. output gets
	/// every printed line (default: the console).
	/// </summary>
	public Game(int width = 720, int height = 1280, float dpi = 320, string prefsPath = null, Action<string> output = null)
	{
		this.width = width;
		this.height = height;
		this.dpi = dpi;
		this.prefsPath = prefsPath;
		this.output = output ?? Console.WriteLine;
	}

	/// <summary>
	/// Clears the engine, sets up the screen, the prefs file and the output, builds the scene and
	/// runs its first frames.
	/// </summary>
	public void Start()
	{
		EngineHost.Reset();
		EngineHost.Output = output;
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;
		PlayerPrefs.FilePath = prefsPath;
		Scene = new Scene();
		Scene.Build();
		Step(3);
	}

	public void Step(int frames = 1)
	{
		for (int i = 0; i < frames; ++i)
		{
			EngineHost.Step(kFrameTime);
		}
	}

	public void Wait(float seconds)
	{
		Step(Mathf.Max(1, Mathf.RoundToInt(seconds / kFrameTime)));
	}

	/// <summary>
	/// Quits as the app does, OnApplicationQuit included, unless it has already quit.
	/// </summary>
	public void Quit()
	{
		if (!EngineHost.QuitRequested)
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Runs one command line; false once the game has quit.
	/// </summary>
	public bool Execute(string commandLine)
	{
		if (EngineHost.QuitRequested)
		{
			return false;
		}
		string line = commandLine.Trim();
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			Run(words, rest);
		}
		catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is IndexOutOfRangeException)
		{
			output("Bad command: " + line);
		}
		return !EngineHost.QuitRequested;
	}

	void Run(string[] words, string rest)
	{
		Vector2? point;
		switch (words[0])
		{
			case "tap":
				point = ScreenPoint(rest);
				if (point != null)
				{
					Gesture(point.Value, point.Value, 0, 0);
				}
				break;
			case "hold":
				point = ScreenPoint(AllButLast(rest, 1));
				if (point != null)
				{
					Gesture(point.Value, point.Value, 0, Mathf.RoundToInt(Number(words[words.Length - 1]) / kFrameTime));
				}
				break;
			case "drag":
				point = ScreenPoint(AllButLast(rest, 2));
				if (point != null)
				{
					Gesture(point.Value, new Vector2(Number(words[words.Length - 2]), Number(words[words.Length - 1])), kDragFrames, 0);
				}
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Step();
				break;
			case "shake":
				Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
				Step();
				Input.acceleration = Vector3.zero;
				break;
			case "tilt":
				Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), words[1], true);
				break;
			case "type":
				Input.inputString = rest;
				Step();
				Input.inputString = "";
				break;
			case "wait":
				Wait(Number(words[1]));
				break;
			case "screen":
				output(ScreenText());
				break;
			case "quit":
				Quit();
				break;
			default:
				output("Unknown command: " + words[0]);
				break;
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static string AllButLast(string text, int count)
	{
		string[] words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		return string.Join(" ", words.Take(words.Length - count));
	}

	/// <summary>
	/// One finger: down at from, moveFrames frames moving to to, holdFrames frames still, then up.
	/// </summary>
	void Gesture(Vector2 from, Vector2 to, int moveFrames, int holdFrames)
	{
		Touch(from, TouchPhase.Began);
		Vector2 last = from;
		for (int i = 1; i <= moveFrames; ++i)
		{
			float part = (float)i / moveFrames;
			Vector2 next = new Vector2(from.x + (to.x - from.x) * part, from.y + (to.y - from.y) * part);
			Touch(next, TouchPhase.Moved);
			last = next;
		}
		for (int i = 0; i < holdFrames; ++i)
		{
			Touch(last, TouchPhase.Stationary);
		}
		Touch(last, TouchPhase.Ended);
		Input.touches = new Touch[0];
	}

	void Touch(Vector2 position, TouchPhase phase)
	{
		Touch touch = new Touch();
		touch.fingerId = 0;
		touch.position = position;
		touch.phase = phase;
		Input.touches = new Touch[] { touch };
		Step();
	}

	#region Targets

	/// <summary>
	/// "X Y" in screen pixels, or an object's name (NAME#N for the Nth of that name) as `screen`
	/// prints it.
	/// </summary>
	public Vector2? ScreenPoint(string target)
	{
		string[] words = target.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		if (words.Length == 2 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
		{
			return new Vector2(x, y);
		}
		GameObject found = Find(target);
		if (found == null || !found.activeInHierarchy)
		{
			output("No target: " + target);
			return null;
		}
		Vector3 point = ScreenPoint(found);
		return new Vector2(point.x, point.y);
	}

	/// <summary>
	/// NAME or NAME#N (N from 1). A clone's "(Clone)" may be left out. Objects that `screen` shows
	/// count first, then active ones, then any.
	/// </summary>
	public GameObject Find(string target)
	{
		string name = target;
		int index = 1;
		int hash = target.LastIndexOf('#');
		if (hash > 0 && int.TryParse(target.Substring(hash + 1), out index))
		{
			name = target.Substring(0, hash);
		}
		else
		{
			index = 1;
		}
		List<GameObject> named = EngineHost.AllGameObjects.Where(go => go.name == name || go.name == name + "(Clone)").ToList();
		List<GameObject> shown = named.Where(Shown).ToList();
		List<GameObject> active = named.Where(go => go.activeInHierarchy).ToList();
		List<GameObject> list = shown.Count > 0 ? shown : (active.Count > 0 ? active : named);
		return index >= 1 && index <= list.Count ? list[index - 1] : null;
	}

	public Vector3 ScreenPoint(GameObject gameObject)
	{
		Camera camera = gameObject.layer == Scene.kUILayer ? Scene.uiCamera : Scene.diceCamera;
		return camera.WorldToScreenPoint(gameObject.transform.position);
	}

	#endregion

	#region Screen

	/// <summary>
	/// What the screen shows, one line each: the UI widgets and tap targets on layer 10, the dice,
	/// the dice camera's field of view, the background and the screen orientation.
	/// </summary>
	public string ScreenText()
	{
		List<string> lines = new List<string>();
		foreach (GameObject gameObject in EngineHost.AllGameObjects)
		{
			if (!Shown(gameObject))
			{
				continue;
			}
			Vector3 point = ScreenPoint(gameObject);
			string place = Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y);
			DieBase die = gameObject.GetComponent<DieBase>();
			if (die != null)
			{
				lines.Add("die " + gameObject.name + " " + die.dieType + " " + die.curState + " " + (die.Selected ? "selected" : "unselected")
					+ " \"" + Results(die) + "\" " + place);
			}
			else
			{
				lines.Add("ui " + gameObject.name + " \"" + Content(gameObject) + "\" " + place + State(gameObject));
			}
		}
		lines.Add("camera fov " + Scene.diceCamera.fieldOfView.ToString("0.##", CultureInfo.InvariantCulture));
		Texture background = Scene.matRollingBG.mainTexture;
		lines.Add("background " + (background != null ? background.name : "none"));
		lines.Add("orientation " + Screen.orientation);
		return string.Join("\n", lines);
	}

	static string Results(DieBase die)
	{
		if (die.Result == null)
		{
			return "-";
		}
		return string.Join(", ", die.Result.GetResults().Select(result => result.resultType + " " + result.resultValue));
	}

	static string Content(GameObject gameObject)
	{
		UIPopupList popup = gameObject.GetComponent<UIPopupList>();
		UIInput input = gameObject.GetComponent<UIInput>();
		UILabel label = gameObject.GetComponent<UILabel>();
		UISprite sprite = gameObject.GetComponent<UISprite>();
		UITexture texture = gameObject.GetComponent<UITexture>();
		if (popup != null)
		{
			return popup.value;
		}
		if (input != null)
		{
			return input.value;
		}
		if (label != null)
		{
			return label.text;
		}
		if (sprite != null)
		{
			return sprite.spriteName;
		}
		return texture != null && texture.mainTexture != null ? texture.mainTexture.name : "";
	}

	static string State(GameObject gameObject)
	{
		UIToggle toggle = gameObject.GetComponent<UIToggle>();
		UISlider slider = gameObject.GetComponent<UISlider>();
		if (toggle != null)
		{
			return toggle.value ? " on" : " off";
		}
		return slider != null ? " " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) : "";
	}

	/// <summary>
	/// A die that is active, or a UI object on layer 10 that is active, has a widget or a collider,
	/// is not faded out or emptied, and lies on the screen.
	/// </summary>
	bool Shown(GameObject gameObject)
	{
		if (!gameObject.activeInHierarchy)
		{
			return false;
		}
		if (gameObject.GetComponent<DieBase>() != null)
		{
			return true;
		}
		UIWidget widget = gameObject.GetComponent<UIWidget>();
		if (gameObject.layer != Scene.kUILayer || (widget == null && gameObject.GetComponent<Collider>() == null))
		{
			return false;
		}
		if (widget is UITexture && ((UITexture)widget).fillAmount <= 0f)
		{
			return false;
		}
		if (widget != null && widget.GetType() == typeof(UIWidget))
		{
			return false;
		}
		float alpha = 1f;
		for (Transform node = gameObject.transform; node != null; node = node.parent)
		{
			UIWidget nodeWidget = node.GetComponent<UIWidget>();
			UIPanel panel = node.GetComponent<UIPanel>();
			alpha *= (nodeWidget != null ? nodeWidget.alpha : 1f) * (panel != null ? panel.alpha : 1f);
		}
		Vector3 point = ScreenPoint(gameObject);
		return alpha > 0.01f && point.x >= 0f && point.x <= Screen.width && point.y >= 0f && point.y <= Screen.height;
	}

	#endregion
}
