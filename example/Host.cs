using System;
using System.Globalization;
using System.Linq;
using Prime31;
using UnityEngine;

/// <summary>
/// The engine's part of a phone: starts the first scene, runs frames on the simulated clock and
/// turns typed commands into taps, drags, typing and answers.
/// </summary>
public static class Host
{
	/// <summary>Starts the program as the phone would: the first scene, built and awake.</summary>
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel("Start");
		Engine.Frame();
	}

	/// <summary>One command: tap NAME [over OTHER], drag NAME DY, type TEXT, answer LABEL, wait SECONDS, show.</summary>
	public static void Command(string line)
	{
		Engine.Print("> " + line);
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "tap":
				string[] parts = rest.Split(new[] { " over " }, StringSplitOptions.None);
				GameObject target = Find(parts[0]), over = parts.Length > 1 ? Find(parts[1]) : target;
				if (target == null || over == null)
					return;
				Engine.Press(target, over.transform.position);
				Engine.Frame();
				Engine.Release(target);
				Engine.Frame();
				break;
			case "drag":
				string[] drag = rest.Split(' ');
				GameObject dragged = Find(drag[0]);
				if (dragged == null)
					return;
				float dy = float.Parse(drag[1], CultureInfo.InvariantCulture);
				Vector3 at = dragged.transform.position;
				Engine.Press(dragged, at);
				for (int i = 0; i < Math.Ceiling(Math.Abs(dy) / 0.5f); i++)
				{
					at = new Vector3(at.x, at.y + Math.Sign(dy) * Math.Min(0.5f, Math.Abs(dy) - 0.5f * i), at.z);
					Engine.Frame();
					Engine.Drag(dragged, at);
				}
				Engine.Frame();
				Engine.Release(dragged);
				Engine.Frame();
				break;
			case "type":
				if (TouchScreenKeyboard.last == null)
					Engine.Print("no keyboard is open");
				else
					TouchScreenKeyboard.last.text = rest;
				Engine.Frame();
				break;
			case "answer":
				if (!EtceteraAndroidManager.alertButtonClicked(rest))
					Engine.Print("no alert has the button " + rest);
				Engine.Frame();
				break;
			case "wait":
				Engine.Frames(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "show":
				Engine.Print("scene " + Engine.Scene);
				foreach (GameObject go in Engine.All().Where(Visible))
				{
					TextMesh text = go.GetComponent<TextMesh>();
					SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
					if (text != null && text.text.Length > 0)
						Engine.Print("  " + go.name + ": " + text.text);
					else if (sprite != null && sprite.sprite != null && sprite.sprite.texture.width != 8)
						Engine.Print("  " + go.name + ": picture " + sprite.sprite.texture.width + "x" + sprite.sprite.texture.height);
				}
				break;
			default:
				Engine.Print("commands: tap NAME [over OTHER], drag NAME DY, type TEXT, answer LABEL, wait SECONDS, show");
				break;
		}
	}

	// Shrunk to nothing (a dead card), or behind the camera at z -10 (a hidden dialog), is not seen.
	static bool Visible(GameObject go)
	{
		if (go.transform.position.z < -10)
			return false;
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.localScale.x == 0)
				return false;
		return true;
	}

	// By name, or by the text it shows.
	static GameObject Find(string name)
	{
		name = name.Trim();
		GameObject go = Engine.Find(name);
		if (go == null)
		{
			// A text taps the object it belongs to: the nearest one with a collider.
			go = Engine.All().LastOrDefault(o => o.GetComponent<TextMesh>() != null && o.GetComponent<TextMesh>().text == name && Visible(o));
			while (go != null && go.GetComponent<Collider>() == null && go.transform.parent != null)
				go = go.transform.parent.gameObject;
		}
		if (go == null)
			Engine.Print("nothing called " + name + " shows");
		return go;
	}
}
