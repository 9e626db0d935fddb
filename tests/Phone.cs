using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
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
	/// <param name="data">Changes made to a copy of the server stand-in's data before it starts.</param>
	public Phone(string lang = null, string udid = null, string serverUrl = null, bool start = true, Action<string> data = null)
	{
		Directory.CreateDirectory(Dir);
		Environment.SetEnvironmentVariable("SERVER_DATA", null);
		if (data != null)
		{
			string copy = Directory.CreateDirectory(Path.Combine(Dir, "server")).FullName;
			foreach (string file in Directory.GetFiles(GameServer.DataDir))
				File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
			data(copy);
			Environment.SetEnvironmentVariable("SERVER_DATA", copy);
		}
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

	public static readonly string[] Eleven = { "Bruno Calce", "Edo Marini", "Tito Sassi", "Nilo Ferri", "Aldo Brina", "Gino Pace", "Ugo Lanza", "Rino Vela", "Dino Ruta", "Lino Sarto", "Pio Colle" };

	/// <summary>Each card opened from the grid and taken with its view's use button.</summary>
	public void Pick(params string[] names)
	{
		foreach (string name in names)
			Do("tap TouchScrolling over " + name, "tap UseButton");
	}

	/// <summary>Presses NAME at a point, moves a tenth of a unit a frame (up, or down when negative) and releases.</summary>
	public void SlowDrag(string name, Vector3 at, int tenths)
	{
		GameObject target = Engine.Find(name);
		Engine.Press(target, at);
		for (int i = 1; i <= Math.Abs(tenths); i++)
		{
			Engine.Frame();
			Engine.Drag(target, new Vector3(at.x, at.y + 0.1f * i * Math.Sign(tenths), at.z));
		}
		Engine.Frame();
		Engine.Release(target);
		Do("wait 1");
	}

	public void Do(params string[] commands)
	{
		foreach (string command in commands)
			Host.Command(command);
	}

	/// <summary>A known player's phone taken through its first start to the Lobby.</summary>
	public static Phone InLobby(string lang = null, string udid = "known-phone", Action<string> data = null)
	{
		Phone phone = new Phone(lang, udid, data: data);
		phone.Do("wait 3", "tap NEXT_TUT1", "wait 3", "tap NEXT_TUT2", "wait 3", "tap NEXT_TUT3", "wait 3", "tap NEXT_TUT4", "wait 3",
			"tap ENDTUT_BUTTON", "wait 3", "tap StartButton", "wait 3");
		Assert.Equal("Lobby", Engine.Scene);
		return phone;
	}

	public bool Printed(string line) { return Engine.Printed.Contains(line); }

	public void StopServer() { server.Dispose(); }

	/// <summary>Every text shown in the frames of that much time.</summary>
	public HashSet<string> Seen(float seconds)
	{
		HashSet<string> seen = new HashSet<string>();
		for (float t = 0; t < seconds; t += Engine.FrameTime)
		{
			Engine.Frame();
			foreach (GameObject go in Engine.All())
				if (go.GetComponent<TextMesh>() != null)
					seen.Add(go.GetComponent<TextMesh>().text);
		}
		return seen;
	}

	/// <summary>Changes a field of a player in players.json.</summary>
	public static Action<string> Player(string udid, string field, JsonNode value)
	{
		return dir =>
		{
			JsonArray players = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "players.json"))).AsArray();
			players.First(p => (string)p["udid"] == udid)[field] = value;
			File.WriteAllText(Path.Combine(dir, "players.json"), players.ToJsonString());
		};
	}

	public string Text(string name) { return Engine.Find(name).GetComponent<TextMesh>().text; }

	public void Dispose()
	{
		Engine.Reset();
		if (server != null)
			server.Dispose();
		Environment.SetEnvironmentVariable("LANG", null);
		Environment.SetEnvironmentVariable("SERVER_DATA", null);
		Directory.Delete(Dir, true);
	}
}
