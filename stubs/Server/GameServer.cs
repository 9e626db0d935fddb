// Stand-in for the game's server: a plain HTTP server on 127.0.0.1 that keeps its players in
// memory, loaded from the data files of its folder (SERVER_DATA, default the Server/ folder beside
// the program): players.json, cards.json (the catalogue), battle.json (a recorded battle whose
// {P1} and {P2} become the players' names), codes.json, facebook.json and blank.png (every asset
// file). It answers what the game's scripts ask and keeps no game rules beyond what the replies need.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
	public sealed class GameServer : IDisposable
	{
		public static string DataDir { get { return Environment.GetEnvironmentVariable("SERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "Server"); } }

		readonly HttpListener listener = new HttpListener();
		readonly JsonArray catalogue;
		readonly List<JsonObject> players = new List<JsonObject>();
		readonly string battle, token, tokenOwner;
		readonly JsonObject codes;
		readonly byte[] blank;
		int nextCardId = 1, packCount;

		public string Url { get; private set; }

		/// <param name="url">Its address; by default a free port of 127.0.0.1.</param>
		public GameServer(string url = null)
		{
			catalogue = Load("cards.json").AsArray();
			battle = File.ReadAllText(Path.Combine(DataDir, "battle.json"));
			codes = Load("codes.json").AsObject();
			JsonNode facebook = Load("facebook.json");
			token = (string)facebook["token"];
			tokenOwner = (string)facebook["me"]["id"];
			blank = File.ReadAllBytes(Path.Combine(DataDir, "blank.png"));
			foreach (JsonNode seed in Load("players.json").AsArray())
			{
				JsonObject player = seed.DeepClone().AsObject();
				List<int> ids = player["cards"].AsArray().Select(c => NewCard((int)c)).ToList();
				player["cards"] = new JsonArray(ids.Select(id => (JsonNode)id).ToArray());
				foreach (string line in new[] { "defense", "offense" })
					if (player[line] != null)
						player[line] = new JsonArray(player[line].AsArray().Select(i => (JsonNode)ids[(int)i]).ToArray());
				players.Add(player);
			}
			if (url == null)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
				probe.Stop();
			}
			Url = url;
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Dispose() { listener.Close(); }

		static JsonNode Load(string file) { return JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, file))); }

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				byte[] body;
				lock (players)
				{
					try { body = Answer(context.Request.Url.AbsolutePath.Trim('/').Split('/'), context.Request.QueryString); }
					catch (Exception e) { body = Reply("error", "Server error: " + e.Message); }
				}
				if (body == null)
					context.Response.StatusCode = 404;
				else
				{
					context.Response.ContentLength64 = body.Length;
					context.Response.OutputStream.Write(body, 0, body.Length);
				}
				context.Response.Close();
			}
		}

		byte[] Answer(string[] path, NameValueCollection q)
		{
			if (path[0] == "assets")
				return blank;
			if (path[0] == "")
				return Reply("ok", "OK");
			JsonObject player = players.FirstOrDefault(p => (string)p["udid"] == q["udid"]);
			switch (path[0])
			{
				case "DoesPlayerExists":
					return Reply("ok", "OK", new JsonObject { ["exists"] = player != null });
				case "CreateUserName":
					if (players.Any(p => (string)p["uname"] == q["uname"]))
						return Reply("error", "Username already taken");
					if (player == null)
						players.Add(player = NewPlayer(q["udid"], q["uname"]));
					return Reply("ok", "OK", Data(player));
				case "GetFriendData":
					JsonObject friend = players.FirstOrDefault(p => (string)p["facebook_id"] == q["fbID"] && q["fbID"] != "");
					if (friend == null)
						return Reply("error", "Player Data Invalid");
					return Reply("ok", "OK", new JsonObject { ["player_data"] = new JsonObject { ["level"] = friend["level"].DeepClone(), ["my_cards"] = Cards(friend) } });
			}
			if (player == null)
				return Reply("error", "Player Data Invalid");
			switch (path[0])
			{
				case "GetPlayerData":
					return Reply("ok", "OK", Data(player));
				case "UpdatePlayerFBID":
					if (q["access_token"] != token)
						return Reply("error", "Invalid access token");
					player["facebook_id"] = tokenOwner;
					return Reply("ok", "OK");
				case "SaveDefense":
				case "SaveOffense":
					string line = path[0] == "SaveDefense" ? "defense" : "offense";
					List<int> chosen = Ids(q[line]);
					if (chosen.Count != 11 || chosen.Distinct().Count() != 11 || !chosen.All(Owned(player).Contains))
						return Reply("error", "Choose 11 of your own cards");
					player[line] = new JsonArray(chosen.Select(id => (JsonNode)id).ToArray());
					return Reply("ok", line == "defense" ? "Your defense is saved." : "Your offense is saved.", Data(player));
				case "StartBattle":
					JsonObject rival = players.FirstOrDefault(p => p != player && (string)p["facebook_id"] == q["p2id"] && q["p2id"] != "")
						?? players.FirstOrDefault(p => p != player && p["defense"] != null);
					if (rival == null)
						return Reply("error", "No opponent found");
					return Battle(player, (string)rival["uname"], (string)rival["facebook_id"], 0);
				case "StartCampaign":
					return Battle(player, "(Campaign)", "", int.Parse(q["mission"] ?? "0"));
				case "BuyPack":
					return BuyPack(player, int.Parse(q["type"] ?? "0"));
				case "TradeMyCards":
					return Trade(player, Ids(q["cards"]));
				case "RedeemCode":
					JsonNode code = codes[q["code"] ?? ""];
					if (code == null)
						return Reply("error", "Invalid code");
					Add(player, "gold_coin", (int)code["gold"]);
					Add(player, "silver_coin", (int)code["silver"]);
					return Reply("ok", string.Format("Code redeemed: {0} gold, {1} silver", code["gold"], code["silver"]), Data(player));
			}
			return null;
		}

		byte[] Battle(JsonObject player, string rival, string rivalFacebook, int mission)
		{
			string p1 = (string)player["uname"];
			JsonObject record = JsonNode.Parse(battle.Replace("\"{P1}\"", JsonSerializer.Serialize(p1)).Replace("\"{P2}\"", JsonSerializer.Serialize(rival))).AsObject();
			int exp = (int)record["exp_gained"], silver = (int)record["silver_coin_gained"];
			int level = (int)player["level"];
			Add(player, "experience", exp);
			Add(player, "silver_coin", silver);
			while ((int)player["experience"] >= (int)player["next_exp"])
			{
				player["prev_exp"] = (int)player["next_exp"];
				player["next_exp"] = 2 * (int)player["next_exp"];
				Add(player, "level", 1);
			}
			if (mission > 0 && mission == (int)player["campaign_mission"] && (string)record["winner"] == p1)
				Add(player, "campaign_mission", 1);
			JsonObject reply = Data(player);
			reply["player_data"]["uname"] = p1;
			reply["player2"] = new JsonObject { ["uname"] = rival, ["facebook_id"] = rivalFacebook };
			reply["battle_data"] = new JsonObject { ["sequence"] = record["sequence"].DeepClone(), ["winner"] = record["winner"].DeepClone() };
			reply["exp_gained"] = exp;
			reply["silver_coin_gained"] = silver;
			if ((int)player["level"] > level)
			{
				int gold = 10 * ((int)player["level"] - level);
				Add(player, "gold_coin", gold);
				reply["levelup_reward"] = new JsonObject { ["gold_credit"] = gold };
				reply["player_data"]["gold_coin"] = (int)player["gold_coin"];
			}
			return Reply("ok", "OK", reply);
		}

		// Pack 0 costs 100 silver, 1 costs 10 gold and 2 costs 25 gold; the cards come in catalogue order.
		byte[] BuyPack(JsonObject player, int type)
		{
			string coin = type == 0 ? "silver_coin" : "gold_coin";
			int price = type == 0 ? 100 : type == 1 ? 10 : 25;
			if ((int)player[coin] < price)
				return Reply("error", type == 0 ? "not enough silver" : "not enough gold");
			Add(player, coin, -price);
			List<int> pack = new List<int>();
			for (int i = 0; i < (type == 2 ? 10 : 5); i++)
				pack.Add(NewCard(packCount++ % catalogue.Count));
			return Gain(player, pack, "Pack bought");
		}

		// Ten owned cards of one rarity become one card of the next rarity.
		byte[] Trade(JsonObject player, List<int> ids)
		{
			List<int> owned = Owned(player);
			if (ids.Count != 10 || ids.Distinct().Count() != 10 || !ids.All(owned.Contains))
				return Reply("error", "Choose 10 of your own cards");
			string[] rarities = { "C", "U", "R", "E", "L" };
			List<string> kinds = ids.Select(id => (string)Card(id)["rarity"]).Distinct().ToList();
			if (kinds.Count != 1)
				return Reply("error", "You can only trade cards of the same rarity.");
			string next = rarities[Math.Min(Array.IndexOf(rarities, kinds[0]) + 1, rarities.Length - 1)];
			player["cards"] = new JsonArray(owned.Except(ids).Select(id => (JsonNode)id).ToArray());
			int index = catalogue.Select((c, i) => new { c, i }).First(x => (string)x.c["rarity"] == next).i;
			return Gain(player, new List<int> { NewCard(index) }, "Trade done");
		}

		byte[] Gain(JsonObject player, List<int> ids, string msg)
		{
			foreach (int id in ids)
				player["cards"].AsArray().Add(id);
			JsonObject reply = Data(player);
			reply["NewPack"] = new JsonArray(ids.Select(id => (JsonNode)Card(id)).ToArray());
			return Reply("ok", msg, reply);
		}

		JsonObject NewPlayer(string udid, string uname)
		{
			JsonObject player = new JsonObject
			{
				["udid"] = udid, ["uname"] = uname, ["facebook_id"] = "", ["level"] = 1, ["experience"] = 0,
				["next_exp"] = 100, ["prev_exp"] = 0, ["silver_coin"] = 300, ["gold_coin"] = 5, ["campaign_mission"] = 1,
				["defense"] = null, ["offense"] = null
			};
			player["cards"] = new JsonArray(Enumerable.Range(0, catalogue.Count).Select(i => (JsonNode)NewCard(i)).ToArray());
			return player;
		}

		int NewCard(int catalogueIndex)
		{
			cards[nextCardId] = catalogueIndex;
			return nextCardId++;
		}

		readonly Dictionary<int, int> cards = new Dictionary<int, int>();

		JsonObject Card(int id)
		{
			JsonObject card = catalogue[cards[id]].DeepClone().AsObject();
			card["id"] = id;
			return card;
		}

		JsonArray Cards(JsonObject player) { return new JsonArray(Owned(player).Select(id => (JsonNode)Card(id)).ToArray()); }
		static List<int> Owned(JsonObject player) { return player["cards"].AsArray().Select(c => (int)c).ToList(); }

		static List<int> Ids(string json)
		{
			try { return JsonSerializer.Deserialize<string[]>(json ?? "[]").Select(int.Parse).ToList(); }
			catch (Exception) { return new List<int>(); }
		}

		static void Add(JsonObject player, string field, int amount) { player[field] = (int)player[field] + amount; }

		JsonObject Data(JsonObject player)
		{
			JsonObject data = player.DeepClone().AsObject();
			data.Remove("cards");
			data["my_cards"] = Cards(player);
			return new JsonObject { ["player_data"] = data };
		}

		static byte[] Reply(string status, string msg, JsonObject body = null)
		{
			body = body ?? new JsonObject();
			body["status"] = status;
			body["msg"] = msg;
			return Encoding.UTF8.GetBytes(body.ToJsonString());
		}
	}
}
