// Stand-in for the Facebook SDK: login always succeeds with the token of the data file
// (facebook.json in the server stand-in's data folder), /me/friends answers from that file (an
// error when it has no friends list), a picture is a blank 50 x 50 texture, a feed post is
// printed. Replies come on the next frame.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error { get; internal set; }
	public string Text { get; internal set; }
	public Texture2D Texture { get; internal set; }
}

public sealed class FB
{
	public static bool IsLoggedIn { get; private set; }
	public static string AccessToken { get; private set; }

	static JsonNode data { get { return JsonNode.Parse(File.ReadAllText(Path.Combine(Server.GameServer.DataDir, "facebook.json"))); } }

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		AccessToken = (string)data["token"];
		Engine.Print("facebook: logged in (" + scope + ")");
		Reply(callback, new FBResult { Text = "{\"is_logged_in\":true}" });
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		if (query.StartsWith("/me/friends"))
			Reply(callback, data["friends"] == null ? new FBResult { Error = "No friends list was granted" }
				: new FBResult { Text = new JsonObject { ["data"] = data["friends"].DeepClone() }.ToJsonString() });
		else if (query.EndsWith("/picture"))
			Reply(callback, new FBResult { Text = string.Empty, Texture = new Texture2D(50, 50) });
		else
			Reply(callback, new FBResult { Error = "Unknown path " + query });
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Engine.Print(string.Format("facebook feed: {0} | {1} | {2}", link, linkName, linkDescription));
	}

	static void Reply(FacebookDelegate callback, FBResult result)
	{
		if (callback != null)
			Engine.Later(() => callback(result));
	}

	internal static void Reset()
	{
		IsLoggedIn = false;
		AccessToken = null;
	}
}
