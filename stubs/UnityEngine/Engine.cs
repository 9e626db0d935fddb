// Stand-in for the Unity player loop: scenes, frames on a simulated clock, script messages,
// Invoke, coroutines, Instantiate and Destroy. The host (example/, tests) builds scenes through
// Scenes and Build, delivers taps through Press/Drag/Release and runs frames with Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances the clock by exactly this step, whereas Unity measures deltaTime
		/// from real elapsed time, so it varies from frame to frame.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>What the host builds for each scene name Application.LoadLevel is given.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Every line the outside world would show (alerts, movies, sounds, URLs...).</summary>
		public static readonly List<string> Printed = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static Action<string> Output = Console.WriteLine;
		public static string Scene { get; private set; }
		/// <summary>The phone's network, as Application.internetReachability reports it.</summary>
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		class Timer { public float at; public Action act; public Object owner; public string method; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<GameObject> built;
		static int cloning, frame;
		static string pendingLevel;

		public static void Print(string line)
		{
			Printed.Add(line);
			if (Output != null)
				Output(line);
		}

		/// <summary>Runs a build of objects the way a scene loads: fields first, then Awake and OnEnable.</summary>
		public static void Build(Action build)
		{
			List<GameObject> outer = built;
			built = new List<GameObject>();
			List<GameObject> mine = built;
			try { build(); }
			finally { built = outer; }
			foreach (GameObject go in mine)
				if (go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
						Wake(mb);
		}

		/// <summary>Makes an object and its children an asset: nothing runs in it until it is cloned.</summary>
		public static GameObject Prefab(GameObject root)
		{
			root.isPrefab = true;
			objects.Remove(root);
			if (built != null)
				built.Remove(root);
			foreach (Transform child in root.transform.children)
				Prefab(child.gameObject);
			return root;
		}

		public static void LoadLevel(string name) { pendingLevel = name; }

		/// <summary>One frame: Start, Update, Invoke, coroutines, OnGUI, end of frame, destroys, level load.</summary>
		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			foreach (Action act in Take(later, a => true))
				Guard(act);
			foreach (MonoBehaviour mb in Live())
				if (!mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			foreach (MonoBehaviour mb in Live())
				if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
					Send(mb, "Update");
			foreach (Timer t in Take(timers, t => t.at <= Time.time + 1e-4f))
				if ((object)t.owner == null || t.owner != null)
					Guard(t.act);
			Resume(false);
			// As Unity does, OnGUI runs for the layout event, then for the repaint.
			foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
			{
				// Only the Layout and Repaint events are sent, so OnGUI never sees the mouse or
				// keyboard events that Unity also delivers to it.
				Event.current = new Event { type = type };
				foreach (MonoBehaviour mb in Live())
					if (mb.gameObject.activeInHierarchy)
						Send(mb, "OnGUI");
			}
			Resume(true);
			foreach (Object o in Take(doomed, o => true))
				DestroyNow(o);
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in objects.ToList())
					if (go.transform.parent == null && !go.keep)
						DestroyNow(go);
				Scene = name;
				Print("scene: " + name);
				Action build;
				if (Scenes.TryGetValue(name, out build))
					Build(build);
			}
		}

		public static void Frames(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
				Frame();
		}

		/// <summary>Runs an action at the start of the next frame (replies of the plug-in stand-ins).</summary>
		public static void Later(Action act) { later.Add(act); }

		public static GameObject Find(string name)
		{
			// Besides the exact name, this also matches the name followed by "(Clone)", which
			// Unity's GameObject.Find does not do; when several objects match, the one registered
			// last wins.
			return objects.LastOrDefault(go => go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)"));
		}

		public static IEnumerable<GameObject> All() { return objects.Where(go => go.activeInHierarchy).ToList(); }

		// The pointer: OnMouseDown, OnMouseDrag and OnMouseUp go to the object pressed.
		public static void Press(GameObject target, Vector3 at) { Input.mousePosition = at; SendAll(target, "OnMouseDown"); }
		public static void Drag(GameObject target, Vector3 at) { Input.mousePosition = at; SendAll(target, "OnMouseDrag"); }
		/// <summary>
		/// Unlike Press and Drag, this leaves Input.mousePosition where the last press or drag put
		/// it.
		/// </summary>
		public static void Release(GameObject target) { SendAll(target, "OnMouseUp"); }

		/// <summary>Forgets every object, timer and setting read, as a new start of the program does.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			timers.Clear();
			coroutines.Clear();
			doomed.Clear();
			later.Clear();
			Printed.Clear();
			Errors.Clear();
			pendingLevel = Scene = null;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Time.time = 0;
			PlayerPrefs.Reload();
			TouchScreenKeyboard.last = null;
			Prime31.EtceteraAndroid.Reset();
			Prime31.PlayGameServices.signedIn = false;
			FB.Reset();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>())
				.Where(mb => mb.awoken && mb.enabled && !mb.destroyed).ToList();
		}

		static List<T> Take<T>(List<T> list, Func<T, bool> due)
		{
			List<T> taken = list.Where(due).ToList();
			foreach (T t in taken)
				list.Remove(t);
			return taken;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (built != null)
				built.Add(go);
		}

		internal static void Added(Component c)
		{
			if (built == null && cloning == 0 && c is MonoBehaviour && c.gameObject.activeInHierarchy)
				Wake((MonoBehaviour)c);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Send(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (built != null || cloning > 0 || go.isPrefab)
				return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (nowActive)
					Wake(mb);
				else if (mb.awoken && mb.enabled)
				{
					Send(mb, "OnDisable");
					coroutines.RemoveAll(c => c.owner == mb);
				}
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, nowActive);
		}

		// Instantiate: the whole hierarchy is copied and references inside it point at the copies.
		internal static GameObject Clone(GameObject source, Vector3 position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			cloning++;
			GameObject copy;
			try
			{
				copy = Copy(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
				copy.transform.position = position;
			}
			finally { cloning--; }
			if (built == null && cloning == 0 && copy.activeInHierarchy)
				WakeTree(copy);
			return copy;
		}

		static void WakeTree(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				Wake(mb);
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf)
					WakeTree(child.gameObject);
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component made = (Component)Activator.CreateInstance(c.GetType());
					go.Attach(made);
					map[c] = made;
				}
			if (parent != null)
				go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, go.transform, map);
			return go;
		}

		// Serialized fields only, as Unity copies them: public or [SerializeField] ones of scripts,
		// every field of the engine's own components.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool builtIn = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (builtIn || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false))
						f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour)
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		/// <summary>
		/// Arrays are copied, with their Object elements remapped to the clones, but other
		/// reference values such as lists and plain serializable classes are shared between the
		/// original and the copy, whereas Unity serializes them into new instances.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if ((object)o != null)
				return map.TryGetValue(o, out mapped) ? mapped : o;
			Array a = value as Array;
			if (a == null)
				return value;
			Array copy = (Array)a.Clone();
			for (int i = 0; i < copy.Length; i++)
				copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (t <= 0)
				doomed.Add(obj);
			else
				Schedule(t, () => doomed.Add(obj), null);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Finish(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToList())
				DestroyNow(child.gameObject);
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToList())
				Finish(c, active);
			go.destroyed = true;
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void Finish(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (active && mb.enabled)
					Send(mb, "OnDisable");
				Send(mb, "OnDestroy");
			}
			c.destroyed = true;
			coroutines.RemoveAll(co => co.owner == c);
		}

		internal static void Schedule(float delay, Action act, Object owner, string method = null)
		{
			timers.Add(new Timer { at = Time.time + delay, act = act, owner = owner, method = method });
		}

		internal static void Cancel(Object owner, string method) { timers.RemoveAll(t => (object)t.owner == owner && t.method == method); }

		internal static bool Invoking(Object owner) { return timers.Any(t => (object)t.owner == owner); }

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, string method)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && c.method == method).ToList())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (c.routine.MoveNext())
				{
					c.wait = c.routine.Current;
					c.frame = frame;
					if (c.wait is WaitForSeconds)
						c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
					return;
				}
			}
			catch (Exception e) { Debug.LogException(e); }
			c.done = true;
			coroutines.Remove(c);
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.Where(c => Ready(c, endOfFrame)).ToList())
				if (!c.done)
					Step(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (c.wait is WaitForSeconds)
				return Time.time >= c.until - 1e-4f;
			if (c.wait is Coroutine)
				return ((Coroutine)c.wait).done;
			return frame > c.frame;
		}

		internal static void SendAll(GameObject go, string message)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (mb.awoken && !mb.destroyed)
					Send(mb, message);
		}

		internal static void Send(Component c, string message)
		{
			MethodInfo m = Find(c.GetType(), message);
			if (m != null && m.GetParameters().Length == 0)
				Guard(() => m.Invoke(c, null));
		}

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name);
				methods[key] = m;
			}
			return m;
		}

		static void Guard(Action act)
		{
			try { act(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Failed(Exception e) { Errors.Add(e); }
	}
}
