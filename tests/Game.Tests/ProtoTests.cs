// Job 28: the protobuf service from ContentTest's buttons, and a refused request reported and retried.
using System;
using System.Collections.Generic;
using System.Reflection;
using ObteTix.Content;
using UnityEngine;
using Xunit;

public class ProtoTests
{
	static List<string> Since(int from)
	{
		lock (StandIn.LogLines)
			return StandIn.LogLines.GetRange(from, StandIn.LogLines.Count - from);
	}

	[Fact]
	public void ContentTestButtonsRegisterThenAskTheServer()
	{
		Run.From("SceneChoose");
		int from = StandIn.LogLines.Count;
		HeadlessPlayer.Command("button Request time");
		HeadlessPlayer.Command("button Create TestUser and register on facebook");
		HeadlessPlayer.Command("button Add friend");
		HeadlessPlayer.Command("button Send gift No. 1 to id1294634");
		HeadlessPlayer.Command("button Request sent gifts");
		HeadlessPlayer.Command("button Get leaderboard");
		List<string> log = Since(from);
		Assert.Contains(log, l => l.StartsWith("Time is ") && l.Contains(DateTime.UtcNow.Year.ToString()));
		Assert.Contains(log, l => l.StartsWith("Player id = ") && l.EndsWith("secure id = 16 bytes"));
		Assert.Contains("Send present result: False", log);
		Assert.Contains(" *** Presents sent ***", log);
		Assert.Contains(" *** Leaderboard Over ***", log);
		Assert.DoesNotContain(log, l => l.Contains("Shit!") || l.Contains("Retrying"));
	}

	[Fact]
	public void RefusedRequestIsReportedAndRetried()
	{
		Run.From("SceneChoose");
		NetworkHandler handler = (NetworkHandler)typeof(ObteTix.Net.ContentTest).GetField("networkHandler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UnityEngine.Object.FindObjectOfType<ObteTix.Net.ContentTest>());
		// An id the service does not know, as a saved id is after the service forgets its players.
		handler.SetPlayerId(999999, new byte[16]);
		handler.SetRetryPolitics(2, 1000);
		int from = StandIn.LogLines.Count;
		HeadlessPlayer.Command("button Get leaderboard");
		StandIn.Run(2.5f);
		List<string> log = Since(from);
		Assert.Equal(2, log.FindAll(l => l.Contains("Shit!") && l.Contains("SLeaderboard: 500")).Count);
		Assert.Equal(2, log.FindAll(l => l.Contains("Retrying to sent request")).Count);
		Assert.DoesNotContain(" *** Leaderboard ***", log);
	}
}
