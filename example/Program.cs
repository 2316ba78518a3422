// The start: builds a scene (default MainMenu) and plays the commands read from standard input, one a line.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("SPACESHIFT_PREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
		Game game = new Game(prefs, args.Length > 0 ? args[0] : "MainMenu");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			game.Do(line);
		}
	}
}
