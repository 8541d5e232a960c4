// The example's entry point: starts the game on a simulated phone and runs the commands read from
// standard input, one a line (see the README). Options: --screen WxH, --dpi N, --prefs FILE.
// The end of input quits as the app's EXIT does.
using System;
using System.Globalization;

public static class Program
{
	public static int Main(string[] args)
	{
		int width = 720;
		int height = 1280;
		float dpi = 320f;
		string prefs = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--screen":
					string[] size = args[i + 1].ToLowerInvariant().Split('x');
					width = int.Parse(size[0]);
					height = int.Parse(size[1]);
					break;
				case "--dpi":
					dpi = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
					break;
				case "--prefs":
					prefs = args[i + 1];
					break;
				default:
					Console.Error.WriteLine("Usage: Example [--screen WxH] [--dpi N] [--prefs FILE] < commands");
					return 2;
			}
		}

		Game game = new Game(width, height, dpi, prefs);
		game.Start();
		string line;
		while ((line = Console.ReadLine()) != null && game.Execute(line))
		{
		}
		game.Quit();
		return 0;
	}
}
