using System;
using System.IO;

// dotnet run --project example [-- --data DIR] : starts the game at its title scene and reads the player's input,
// one command a line, from standard input (see README: wait, tap, click, show, pause, resume, quit).
public static class Program
{
	public static int Main(string[] args)
	{
		string data = null;
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--data") data = args[i + 1];
		Host host = new Host(data ?? Host.DefaultDataFolder());
		host.Start();
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			host.Execute(line);
		}
		if (!host.Quit) host.Execute("quit");
		return 0;
	}
}
