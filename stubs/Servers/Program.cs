// Stand-in for the game's servers: standalone entry point (dotnet run --project stubs/Servers -- --port N).
using System;
using System.Threading;

namespace Servers
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8095;
			for (int i = 0; i < args.Length - 1; i++)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[i + 1]);
				}
			}
			GameServers servers = new GameServers();
			servers.Start(port);
			System.Console.WriteLine("Game servers stand-in listening on http://127.0.0.1:" + servers.Port + "/");
			ManualResetEvent quit = new ManualResetEvent(false);
			System.Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
			{
				e.Cancel = true;
				quit.Set();
			};
			AppDomain.CurrentDomain.ProcessExit += delegate { quit.Set(); };
			quit.WaitOne();
			servers.Stop();
			return 0;
		}
	}
}
