// Job 28: the protobuf service from ContentTest's buttons, and NetworkHandler's framing (type byte, big-endian length, body).
using System;
using System.Collections.Generic;
using System.IO;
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

	static object Call(NetworkHandler handler, string method, params object[] args)
	{
		try
		{
			return typeof(NetworkHandler).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}

	// One reply frame written by hand: type byte, 4-byte big-endian body length, then the protobuf body (cut short by `cut` bytes).
	static void Frame(Stream to, byte type, byte[] body, int cut = 0)
	{
		int n = body.Length;
		to.Write(new byte[] { type, (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }, 0, 5);
		to.Write(body, 0, n - cut);
	}

	// CTime { unixTime = 1500000000123 } (field 1, varint).
	static readonly byte[] Time1500000000123 = { 0x08, 0xFB, 0xB0, 0xDE, 0xF7, 0xD3, 0x2B };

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
	public void SeveralFramesInOneReplyRaiseTheirEventsInOrder()
	{
		NetworkHandler handler = new NetworkHandler(ServerAddress.Host);
		List<string> seen = new List<string>();
		handler.TimeReceived += (s, e) => seen.Add("time " + e.ReceivedTime.ToString("yyyy-MM-dd HH:mm:ss"));
		handler.RegistrationDataReceived += (s, e) => seen.Add("id " + e.PlayerId + " key " + e.SecureId.Length);
		handler.LeaderBoardReceived += (s, e) => seen.Add("board " + string.Join(",", e.Records.ConvertAll(r => r.id + ":" + r.name + "=" + r.score)));
		MemoryStream reply = new MemoryStream();
		Frame(reply, 1, Time1500000000123);
		byte[] register = new byte[305];
		Array.Copy(new byte[] { 0x08, 7, 0x12, 0xAC, 0x02 }, register, 5);
		Frame(reply, 3, register);
		Frame(reply, 9, new byte[0]);
		Frame(reply, 2, new byte[] { 0x0A, 7, 0x08, 7, 0x12, 1, (byte)'A', 0x18, 90, 0x0A, 7, 0x08, 8, 0x12, 1, (byte)'B', 0x18, 40 });
		reply.Position = 0;
		Call(handler, "Receive", reply);
		Assert.Equal(new[] { "time 2017-07-14 02:40:00", "id 7 key 300", "board 7:A=90,8:B=40" }, seen);
	}

	[Fact]
	public void UnknownTypeOrCutFrameStopsTheReplyWithNetworkException()
	{
		NetworkHandler handler = new NetworkHandler(ServerAddress.Host);
		int times = 0;
		handler.TimeReceived += (s, e) => times++;
		MemoryStream reply = new MemoryStream();
		Frame(reply, 1, Time1500000000123);
		Frame(reply, 4, Time1500000000123);
		Frame(reply, 1, Time1500000000123);
		reply.Position = 0;
		Assert.Equal("Wrong packet signature: 0x4", Assert.Throws<NetworkException>(() => Call(handler, "Receive", reply)).Message);
		Assert.Equal(1, times);
		MemoryStream cut = new MemoryStream();
		Frame(cut, 1, Time1500000000123, 2);
		cut.Position = 0;
		Assert.StartsWith("Exception while deserializing packet 0x1", Assert.Throws<NetworkException>(() => Call(handler, "Receive", cut)).Message);
		Assert.Equal(1, times);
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
