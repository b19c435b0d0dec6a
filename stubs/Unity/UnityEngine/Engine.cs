// Stand-in for the Unity player loop (not a Unity API): the host (play/, tests) registers scene builders,
// steps frames of simulated time, and the engine runs Awake/OnEnable/Start/Update, coroutines, Invoke,
// tweens, trigger contacts, delayed Destroy and scene loads, logging each script exception as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> Errors = new List<string>();
		public static Action OnQuit = () => QuitRequested = true;
		public static bool QuitRequested;
		public static string ActiveScene = "";
		internal static event Action Tick;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static string pendingScene;
		static int building;

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.InScene).ToArray(); } }

		class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		/// <summary>Forgets every object, coroutine and setting: a clean engine (tests).</summary>
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); contacts.Clear();
			Errors.Clear(); Scenes.Clear(); DG.Tweening.DOTween.KillAll();
			pendingScene = null; building = 0; QuitRequested = false; ActiveScene = "";
			OnQuit = () => QuitRequested = true;
			Time.Reset(); Input.Reset(); PlayerPrefs.Load();
		}

		/// <summary>Objects made inside Build get their Awake/OnEnable only when it ends, in creation order, as a loaded scene does.</summary>
		public static void Build(Action builder)
		{
			int first = objects.Count;
			building++;
			try { builder(); }
			finally { building--; }
			if (building == 0) foreach (GameObject go in objects.Skip(first).ToArray()) Awaken(go);
		}

		/// <summary>Takes an object (and its children) out of the scene: a prefab the scripts instantiate.</summary>
		public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

		public static void LoadScene(string name)
		{
			string scene = Scenes.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));   // Unity matches scene names ignoring case
			if (scene == null) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pendingScene = scene;
		}

		/// <summary>Runs the game for the given seconds of unscaled time, one frame at a time.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void Step()
		{
			Time.Advance(FrameTime);
			StartPending();
			MonoBehaviour[] live = Behaviours();
			foreach (MonoBehaviour b in live) if (!b.destroyed && b.started && b.gameObject.activeInHierarchy) Message(b, "Update");   // never before its Start, as in Unity
			RunInvokes();
			RunCoroutines();
			Tick?.Invoke();
			Physics();
			EndOfFrame();
			Input.EndFrame();
			PlayerPrefs.Flush();
		}

		/// <summary>Runs the Start of every script that has not started yet, as Unity does before a frame's input reaches the scripts.</summary>
		public static void StartPending()
		{
			foreach (MonoBehaviour b in Behaviours()) if (!b.started) StartBehaviour(b);
		}

		static MonoBehaviour[] Behaviours()
		{
			return objects.Where(o => o.InScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToArray();
		}

		static void StartBehaviour(MonoBehaviour b)
		{
			if (b.started || b.destroyed || !b.gameObject.activeInHierarchy) return;
			b.started = true;
			Message(b, "Start");
		}

		internal static void Register(GameObject root)
		{
			foreach (Transform t in root.transform.Walk())
			{
				if (t.gameObject.registered) continue;
				t.gameObject.registered = true;
				objects.Add(t.gameObject);
			}
			if (building == 0 && root.InScene) Awaken(root);
		}

		static void Awaken(GameObject root)
		{
			foreach (Transform t in root.transform.Walk())
			{
				if (!t.gameObject.InScene || !t.gameObject.activeInHierarchy) continue;
				foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToArray()) AwakeAndEnable(b);
			}
		}

		static void AwakeAndEnable(Behaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
			if (!b.onEnableCalled && !b.destroyed) { b.onEnableCalled = true; Message(b, "OnEnable"); }
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is Behaviour b && building == 0 && c.gameObject.InScene && c.gameObject.activeInHierarchy) AwakeAndEnable(b);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!go.InScene) return;
			if (nowActive) { if (building == 0) Awaken(go); return; }
			foreach (Transform t in go.transform.Walk())
			{
				foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>())
				{
					if (b.onEnableCalled) { b.onEnableCalled = false; Message(b, "OnDisable"); }
					if (b is MonoBehaviour m) StopCoroutines(m, c => true);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.Walk().Reverse().ToArray())
				{
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.SetParent(null, true);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && b.gameObject.InScene)
			{
				if (b.onEnableCalled) { b.onEnableCalled = false; Message(b, "OnDisable"); }
				if (b.awoken) Message(b, "OnDestroy");
			}
			if (c is MonoBehaviour m) { StopCoroutines(m, x => true); CancelInvoke(m); }
			c.destroyed = true;
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroyQueue.Where(d => Time.Reached(d.Value, false)).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingScene == null) return;
			string scene = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray()) DestroyNow(go);
			destroyQueue.Clear();
			ActiveScene = scene;
			Build(Scenes[scene]);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
				if (c.frame == Time.frameCount || Waiting(c.waitingFor)) continue;
				Advance(c);
			}
		}

		static bool Waiting(object wait)
		{
			if (wait is float until) return !Time.Reached(until, false);
			if (wait is Coroutine other) return !other.done;
			if (wait is CustomYieldInstruction custom) return custom.keepWaiting;
			return false;
		}

		static void Advance(Coroutine c)
		{
			c.waitingFor = null;
			c.frame = Time.frameCount;
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e, c.owner, "coroutine"); c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is WaitForSeconds w) { c.waitingFor = Time.time + w.seconds; return; }
				if (y is CustomYieldInstruction cy) { if (cy.keepWaiting) { c.waitingFor = cy; return; } continue; }
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingFor = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method = null)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.OrderBy(i => i.at).ToArray())
			{
				if (!Time.Reached(i.at, false) || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!i.owner.gameObject.activeInHierarchy) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, false);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called."); continue; }
				Call(i.owner, m, null);
			}
		}

		// ---- trigger contacts: colliders are boxes of their size at their world position ----
		static void Physics()
		{
			Collider2D[] all = objects.Where(o => o.InScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
			foreach ((Collider2D a, Collider2D b) in now)
			{
				string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				if (!a.destroyed && !b.destroyed) Send(a.gameObject, message, b);
				if (!a.destroyed && !b.destroyed) Send(b.gameObject, message, a);
			}
			// Pairs that stop overlapping get no OnTriggerExit2D here, unlike Unity, which sends
			// it.
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static void Send(GameObject go, string message, Collider2D other)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo mi = FindMethod(m.GetType(), message, true);
				if (mi != null && m.gameObject.activeInHierarchy) Call(m, mi, new object[] { other });
			}
		}

		// ---- calling script methods by name ----
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? candidates.FirstOrDefault();
			}
			methods[(type, name, withArg)] = found;
			return found;
		}

		internal static object ConvertArg(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			try { return Convert.ChangeType(value, type); } catch { return value; }
		}

		static void Message(Behaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, false);
			if (m == null || m.GetParameters().Length != 0) return;
			object result = Call(b, m, null);
			// Any message returning IEnumerator runs as a coroutine here; Unity allows this for
			// Start, but not for Awake or Update.
			if (result is IEnumerator routine && b is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
		}

		internal static object Call(Component target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException, target, m.Name); return null; }
		}

		static void Report(Exception e, Component target, string where)
		{
			string text = e.GetType().Name + ": " + e.Message + " (" + target.GetType().Name + "." + where + ")\n" + e.StackTrace;
			Errors.Add(text);
			Console.Error.WriteLine(text);
		}

		/// <summary>Host: whether a script on the object has the method, taking one argument or none, as SendMessage would call it.</summary>
		public static bool Receives(GameObject go, string method, bool withArg)
		{
			return go.components.OfType<MonoBehaviour>().Any(m => FindMethod(m.GetType(), method, withArg)?.GetParameters().Length == (withArg ? 1 : 0));
		}

		/// <summary>Host: the active root objects of the scene.</summary>
		public static IEnumerable<GameObject> Roots() { return Objects.Where(o => o.transform.parent == null && o.activeSelf); }
	}
}
