/*
 * Runs the scene from the console: checks for the word list, starts a BurbleScene with it and the
 * arguments, then passes each line of standard input to Run until input ends.
 */
using System;
using System.IO;

static class Program
{
	const string Dictionary = "/usr/share/dict/words";

	static int Main(string[] args)
	{
		if (!File.Exists(Dictionary)) {
			Console.Error.WriteLine("The dictionary " + Dictionary + " is missing: install Debian's wamerican package (apt-get install wamerican).");
			return 1;
		}
		BurbleScene scene = BurbleScene.Start(args, File.ReadAllText(Dictionary));
		string line;
		while ((line = Console.ReadLine()) != null) scene.Run(line, Console.Out);
		return 0;
	}
}
