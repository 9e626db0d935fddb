using System;
using Server;

// The start: when SERVER_URL is not set, the server stand-in runs on 127.0.0.1 for this run.
// Typed commands come on standard input until it ends.
GameServer server = null;
if (Environment.GetEnvironmentVariable("SERVER_URL") == null)
{
	server = new GameServer();
	Environment.SetEnvironmentVariable("SERVER_URL", server.Url);
}
Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
	if (line.Trim().Length > 0)
		Host.Command(line);
if (server != null)
	server.Dispose();
