using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	// Runs the start program (host/) as a player would: a new process, commands typed on its
	// standard input, its own save folder. Runs again in the same folder are restarts.
	public sealed class HostRun : IDisposable
	{
		public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		// Further settings for the program, such as the servers' addresses.
		public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

		public string Run(params string[] commands)
		{
			string host = typeof(Host.Program).Assembly.Location;
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + host + "\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = Path.GetDirectoryName(host),
			};
			start.Environment["GAME_DATA_PATH"] = DataPath;
			foreach (KeyValuePair<string, string> setting in Settings)
			{
				start.Environment[setting.Key] = setting.Value;
			}
			using (Process process = Process.Start(start))
			{
				process.StandardInput.Write(string.Join("\n", commands) + "\n");
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		// What runs printed before they quit. After the quit every object is destroyed, and the
		// game's own teardown code throws there when it reaches for the managers, which destroy
		// themselves first (PersistentLevel).
		public static string Played(params string[] outputs)
		{
			return string.Concat(Array.ConvertAll(outputs, output => output.Split("[quit]")[0]));
		}

		public void Dispose()
		{
			if (Directory.Exists(DataPath))
			{
				Directory.Delete(DataPath, true);
			}
		}
	}
}
