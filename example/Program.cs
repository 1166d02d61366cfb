using System;
using System.IO;

// The start: runs the game on the stand-in engine from commands, one a line, read from the file named by the
// first argument or else from standard input. PlayerPrefs live in tennis.prefs in the current directory, so a
// second run continues the first.
public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Path.GetFullPath("tennis.prefs");
		Console.WriteLine("PlayerPrefs: " + prefs);
		Host.Start(prefs);
		Host host = new Host(Console.Out);
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!host.HasQuit && (line = input.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			host.Run(line);
		}
	}
}
