// The start: plays Unity's part for the game's scripts. It registers the scene builders, loads
// the main menu, then reads commands (from the file named on the command line, else standard
// input) and prints what each did; `show` prints the screen.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Shell shell = new Shell();
			shell.Start();
			Console.WriteLine(Shell.Show());
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				string result = shell.Run(line);
				if (result == null) continue;
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(result);
			}
			return 0;
		}
	}
}
