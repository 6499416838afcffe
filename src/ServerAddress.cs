// Written from its callers: the game servers' host[:port] for every server address, from GAME_SERVER_HOST (default 127.0.0.1:8095).
using System;

public static class ServerAddress
{
	public static string Host = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_HOST")) ? "127.0.0.1:8095" : Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
}
