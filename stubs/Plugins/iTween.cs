// Stand-in for the iTween animation plug-in: each call brings its object to the end value once
// the call's time (one second when none is given) has passed; no frames in between.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType { easeInExpo, easeOutExpo, easeInOutExpo }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd last argument is dropped, whereas iTween logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Later(target, args, t => t.position = Pick(args, t.position)); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Later(target, time, t => t.position = position); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { Later(target, time, t => t.position = t.position + amount); }
	public static void ScaleTo(GameObject target, Hashtable args) { Later(target, args, t => t.localScale = Pick(args, t.localScale)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Later(target, time, t => t.localScale = scale); }

	// A shake ends where it started.
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { }

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Later(target, time, t =>
		{
			SpriteRenderer r = t.GetComponent<SpriteRenderer>();
			if (r != null)
				r.color = new Color(r.color.r, r.color.g, r.color.b, alpha);
			TextMesh text = t.GetComponent<TextMesh>();
			if (text != null)
				text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
		});
	}

	/// <summary>
	/// Only x, y and z are read here, and iTween's position and delay keys are ignored.
	/// </summary>
	static Vector3 Pick(Hashtable args, Vector3 v)
	{
		return new Vector3(args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : v.x,
			args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : v.y,
			args.ContainsKey("z") ? Convert.ToSingle(args["z"]) : v.z);
	}

	static void Later(GameObject target, Hashtable args, Action<Transform> end)
	{
		Later(target, args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f, end);
	}

	static void Later(GameObject target, float time, Action<Transform> end)
	{
		if (target != null)
			Engine.Schedule(time, () => end(target.transform), target);
	}
}
