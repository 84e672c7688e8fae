using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

// The play processes of one test may talk to each other (multiplayer), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start (play) as a person would: its own process, a data folder, typed commands.</summary>
public static class PlayProcess
{
	public static string NewDataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "rr-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>Runs play on the data folder with the commands, each on its own line; returns what it printed.</summary>
	public static (string output, string log) Run(string dataFolder, params string[] commands)
	{
		return RunWith(null, dataFolder, commands);
	}

	/// <summary>Run, with settings ("NAME=value") added to play's environment.</summary>
	public static (string output, string log) RunWith(string[] settings, string dataFolder, params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "play.dll"));
		info.ArgumentList.Add("--data");
		info.ArgumentList.Add(dataFolder);
		info.Environment["RR_WEB_PORT"] = FreePort().ToString();
		info.Environment["RR_MP_PORT"] = FreePort().ToString();
		foreach (string setting in settings ?? new string[0])
		{
			info.Environment[setting.Substring(0, setting.IndexOf('='))] = setting.Substring(setting.IndexOf('=') + 1);
		}
		using (Process process = Process.Start(info))
		{
			var log = process.StandardError.ReadToEndAsync();
			foreach (string command in commands)
			{
				process.StandardInput.WriteLine(command);
			}
			process.StandardInput.WriteLine("quit");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			if (!process.WaitForExit(120000))
			{
				process.Kill(true);
			}
			return (output, log.Result);
		}
	}
}
