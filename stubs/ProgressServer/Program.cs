// Stand-in for the game's progress server and the Facebook graph, written from the game's calls:
// the console start. `ProgressServer [--port N]` (default: the setting PROGRESS_SERVER_PORT, else a
// free port) prints the address to give GAME_PROGRESS_URL and FACEBOOK_GRAPH_URL, logs each request,
// and runs until it is stopped (Ctrl+C or SIGTERM).
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

internal static class Program
{
	private static int Main(string[] args)
	{
		string portText = Environment.GetEnvironmentVariable(ProgressServer.PortSetting);
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--port" && i + 1 < args.Length)
			{
				portText = args[++i];
			}
			else
			{
				Console.Error.WriteLine("usage: ProgressServer [--port N]");
				return 2;
			}
		}
		int port = 0;
		if (!string.IsNullOrEmpty(portText) && (!int.TryParse(portText, NumberStyles.Integer, CultureInfo.InvariantCulture, out port) || port < 0 || port > 65535))
		{
			Console.Error.WriteLine("not a port: " + portText);
			return 2;
		}

		using (ManualResetEventSlim stop = new ManualResetEventSlim())
		using (PosixSignalRegistration terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; stop.Set(); }))
		using (PosixSignalRegistration interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, context => { context.Cancel = true; stop.Set(); }))
		using (ProgressServer server = ProgressServer.Start(port))
		{
			server.Log = Console.Out;
			Console.WriteLine("[progress-server] listening on " + server.BaseUrl);
			stop.Wait();
			Console.WriteLine("[progress-server] stopped");
		}
		return 0;
	}
}
