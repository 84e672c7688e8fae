// The start: does what the engine would do for the game's scripts. It sets up the engine stand-in (data folder,
// screen size), starts the server stand-ins on this machine, loads the first scene of the scene table, runs frames
// at a fixed step and reads typed commands from standard input. Log lines go to standard error, answers to
// standard output.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string dataFolder = Setting(args, "--data", "RR_DATA_DIR", "data");
		Host.Start(dataFolder);

		Console.WriteLine("scene " + EngineHost.CurrentScene + " (type 'help' for commands)");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			try
			{
				if (!Commands.Run(line, Console.Out))
				{
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		Host.Stop();
		return 0;
	}

	static string Setting(string[] args, string option, string variable, string fallback)
	{
		int at = Array.IndexOf(args, option);
		if (at >= 0 && at + 1 < args.Length)
		{
			return args[at + 1];
		}
		return Environment.GetEnvironmentVariable(variable) ?? fallback;
	}
}
