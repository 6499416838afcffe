// The start: `dotnet run --project Host [-- --scene NAME] [--data DIR] [--debug]` (--debug: a debug build); typed commands come one a line on standard input.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = null;
		string data = "Host/data";
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--debug")
				StandIn.DebugBuild = true;
			else if (i + 1 == args.Length)
				break;
			else if (args[i] == "--scene")
				scene = args[++i];
			else if (args[i] == "--data")
				data = args[++i];
		HeadlessPlayer.Setup(data);
		HeadlessPlayer.Start(scene);
		string line;
		while (!StandIn.QuitRequested && (line = System.Console.ReadLine()) != null)
		{
			string output = HeadlessPlayer.Command(line);
			if (output != null)
				System.Console.Write(output);
		}
		HeadlessPlayer.Stop();
		return 0;
	}
}
