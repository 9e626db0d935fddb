using System;
using System.IO;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new phone running the program from its start against a new server stand-in, driven by the
/// host's own commands.
/// </summary>
public sealed class Phone : IDisposable
{
	readonly GameServer server;
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));

	/// <param name="udid">The phone's id; "known-phone" is a player of the server's data.</param>
	public Phone(string lang = null, string udid = null, string serverUrl = null, bool start = true)
	{
		Directory.CreateDirectory(Dir);
		if (udid != null)
			File.WriteAllText(Path.Combine(Dir, "udid"), udid);
		server = serverUrl == null ? new GameServer() : null;
		Environment.SetEnvironmentVariable("DEVICE_DIR", Dir);
		Environment.SetEnvironmentVariable("LANG", lang);
		Environment.SetEnvironmentVariable("SERVER_URL", serverUrl ?? server.Url);
		Engine.Output = null;
		if (start)
			Host.Start();
	}

	/// <summary>The program started again on the same phone.</summary>
	public void Restart()
	{
		Engine.Reset();
		Host.Start();
	}

	public void Do(params string[] commands)
	{
		foreach (string command in commands)
			Host.Command(command);
	}

	/// <summary>A known player's phone taken through its first start to the Lobby.</summary>
	public static Phone InLobby(string lang = null)
	{
		Phone phone = new Phone(lang, "known-phone");
		phone.Do("wait 3", "tap NEXT_TUT1", "wait 3", "tap NEXT_TUT2", "wait 3", "tap NEXT_TUT3", "wait 3", "tap NEXT_TUT4", "wait 3",
			"tap ENDTUT_BUTTON", "wait 3", "tap StartButton", "wait 3");
		Assert.Equal("Lobby", Engine.Scene);
		return phone;
	}

	public bool Printed(string line) { return Engine.Printed.Contains(line); }

	public string Text(string name) { return Engine.Find(name).GetComponent<TextMesh>().text; }

	public void Dispose()
	{
		Engine.Reset();
		if (server != null)
			server.Dispose();
		Environment.SetEnvironmentVariable("LANG", null);
		Directory.Delete(Dir, true);
	}
}
