// Test helpers: one headless player per test, started behind the scene that test needs, with a fresh data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
	public static void From(string scene)
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		HeadlessPlayer.Setup(data);
		HeadlessPlayer.Start(scene);
	}

	public static bool Logged(string text) { lock (StandIn.LogLines) return StandIn.LogLines.Exists(l => l.Contains(text)); }
}
