// Stand-in for the Unity engine's static services: Application, PlayerPrefs (a file under
// DEVICE_DIR), Screen (SCREEN_WIDTH), Input, Time (the host's simulated clock), GUI, Debug
// (standard error), Handheld, TouchScreenKeyboard, Resources (blank placeholders), LayerMask,
// SystemInfo and WWW (HttpClient and file://).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The phone: PlayerPrefs, caches and its id live here (DEVICE_DIR, default ./device).</summary>
		internal static string deviceDir { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("DEVICE_DIR") ?? "device"); } }
		public static string temporaryCachePath { get { return Path.Combine(deviceDir, "cache"); } }
		public static NetworkReachability internetReachability { get { return Engine.Reachability; } }

		/// <summary>Italian when LANG starts with "it", English otherwise.</summary>
		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("it") ? SystemLanguage.Italian : SystemLanguage.English; }
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs;

		static string file { get { return Path.Combine(Application.deviceDir, "prefs.json"); } }

		static Dictionary<string, JsonElement> all
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				return prefs;
			}
		}

		internal static void Reload() { prefs = null; }

		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static int GetInt(string key) { return all.ContainsKey(key) && all[key].ValueKind == JsonValueKind.Number ? all[key].GetInt32() : 0; }
		public static string GetString(string key) { return all.ContainsKey(key) && all[key].ValueKind == JsonValueKind.String ? all[key].GetString() : string.Empty; }
		public static void SetInt(string key, int value) { Set(key, JsonSerializer.SerializeToElement(value)); }
		public static void SetString(string key, string value) { Set(key, JsonSerializer.SerializeToElement(value)); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.deviceDir);
			File.WriteAllText(file, JsonSerializer.Serialize(all));
		}

		// Kept at once, as if the phone saved on every change.
		static void Set(string key, JsonElement value)
		{
			all[key] = value;
			Save();
		}
	}

	public static class Screen
	{
		public static int width { get { int w; return int.TryParse(Environment.GetEnvironmentVariable("SCREEN_WIDTH"), out w) ? w : 1280; } }
		public static int height { get { return width * 9 / 16; } }
		public static int sleepTimeout { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	/// <summary>The GUI event OnGUI is running for.</summary>
	public class Event
	{
		public static Event current { get; internal set; }
		public EventType type { get; internal set; }
	}

	public static class GUI
	{
		public static Color color { get; set; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void LogException(Exception exception)
		{
			Engine.Failed(exception);
			Console.Error.WriteLine(exception);
		}
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Engine.Print("movie: " + path);
			return true;
		}
	}

	public class TouchScreenKeyboard
	{
		/// <summary>The keyboard open on the screen; the host types into it.</summary>
		public static TouchScreenKeyboard last;
		public string text;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			Engine.Print("keyboard opened");
			last = new TouchScreenKeyboard { text = text };
			return last;
		}
	}

	public static class Resources
	{
		/// <summary>Text assets are read from Resources/ beside the program; any other asset is a blank placeholder.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				return File.Exists(file) ? (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) } : null;
			}
			return (T)(Object)Sprite.Create(new Texture2D(8, 8) { name = path }, new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			int n;
			return layerName == "Default" ? 0 : layerName.StartsWith("Layer") && int.TryParse(layerName.Substring(5), out n) ? 7 + n : -1;
		}
	}

	public static class SystemInfo
	{
		/// <summary>Kept in DEVICE_DIR/udid; a new phone gets a new one.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.deviceDir, "udid");
				if (!File.Exists(file))
				{
					Directory.CreateDirectory(Application.deviceDir);
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(file).Trim();
			}
		}
	}

	/// <summary>A request that completes before the constructor returns, so it is done by the next frame.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
					bytes = File.ReadAllBytes(url.Substring(7));
				else
				{
					HttpResponseMessage reply = client.Send(new HttpRequestMessage(HttpMethod.Get, url));
					bytes = reply.Content.ReadAsByteArrayAsync().Result;
					if (!reply.IsSuccessStatusCode)
						error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		/// <summary>The image decoded, or Unity's small placeholder when the bytes are no image.</summary>
		public Texture2D texture
		{
			get
			{
				try
				{
					ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
					Texture2D t = new Texture2D(image.Width, image.Height);
					Color[] pixels = new Color[image.Width * image.Height];
					for (int i = 0; i < pixels.Length; i++)
						pixels[i] = new Color(image.Data[4 * i] / 255f, image.Data[4 * i + 1] / 255f, image.Data[4 * i + 2] / 255f, image.Data[4 * i + 3] / 255f);
					t.SetPixels(pixels);
					return t;
				}
				catch (Exception)
				{
					return new Texture2D(8, 8);
				}
			}
		}

		public void Dispose() { }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
