// Stand-in for the Unity engine's player loop: the host drives frames, scenes and assets through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<KeyValuePair<string, AsyncOperation>> additiveLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static bool inFrame;

		// One frame: additive loads asked for earlier, Start, Update, coroutines, LateUpdate, then due destroys.
		public static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.clock += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			inFrame = true;
			try
			{
				KeyValuePair<string, AsyncOperation>[] loads = additiveLoads.ToArray();
				additiveLoads.Clear();
				foreach (KeyValuePair<string, AsyncOperation> load in loads)
				{
					if (levels.TryGetValue(load.Key, out Action build)) build();
					load.Value.isDone = true;
				}
				Each("Start");
				Each("Update");
				foreach (Coroutine co in coroutines.ToArray())
				{
					if (co.done) continue;
					if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) Finish(co);
					else if (Ready(co)) Resume(co);
				}
				Each("LateUpdate");
			}
			finally
			{
				inFrame = false;
			}
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
			{
				if (d.Value > Time.clock + 1E-06) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		// Destroys every object and clears prefs, levels, resources, the clock and the last level and URL.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			additiveLoads.Clear();
			levels.Clear();
			resources.Clear();
			PlayerPrefs.DeleteAll();
			Time.clock = 0;
			Time.deltaTime = 0f;
			Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
			Application.lastOpenedURL = null;
		}

		// What Application.LoadLevel and LoadLevelAdditiveAsync run for that level name.
		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		// What Resources.Load returns for the path; a GameObject becomes a prefab asset, out of the scene.
		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			GameObject g = asset as GameObject;
			if (g == null) return;
			g.transform.Attach(null);
			g.isAsset = true;
			Unlist(g);
		}

		static void Unlist(GameObject g)
		{
			objects.Remove(g);
			foreach (Transform child in g.transform) Unlist(child.gameObject);
		}

		static void Each(string message)
		{
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || !b.enabled || !g.activeInHierarchy) continue;
					if (message == "Start")
					{
						if (b.started) continue;
						b.started = true;
					}
					else if (!b.started) continue;
					Call(b, message);
				}
			}
		}

		internal static void LoadLevel(string name)
		{
			// Runs at once, destroying the root objects not marked with DontDestroyOnLoad and
			// building the new level before it returns, whereas the engine does not load the level
			// within the call.
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
			}
			Application.loadedLevelName = name;
			if (levels.TryGetValue(name, out Action build)) build();
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (!g.activeInHierarchy) return;
				if (!c.destroyed) Wake(c);
			}
			foreach (Transform child in g.transform) if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
				if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable");
			}
			foreach (Transform child in g.transform) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now) return;
			if (now) Activate(g);
			else Deactivate(g);
		}

		internal static void Destroy(Object obj, float t)
		{
			// Outside a frame, a zero delay destroys the object at once, so it is gone when
			// Destroy returns; the engine always waits until after the current update loop. Inside
			// a frame, or with a delay, the object goes on the due list that Frame works through
			// after LateUpdate.
			if (t <= 0f && !inFrame) DestroyNow(obj);
			else destroys.Add(new KeyValuePair<Object, double>(obj, Time.clock + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) Deactivate(g);
				g.transform.Attach(null);
				DestroyTree(g);
			}
			else if (obj is Transform) return;
			else if (obj is Component c)
			{
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
				if (c.awoken && c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
				if (c.awoken) Call(c, "OnDestroy");
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
			}
			g.destroyed = true;
			objects.Remove(g);
			foreach (Transform child in g.transform) DestroyTree(child.gameObject);
		}

		// Finds a message method by name on the script's type and its bases, private ones included.
		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			(Type, string, bool) key = (type, name, withArg);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.Name == name && !m.IsGenericMethodDefinition ? m.GetParameters().Length : 2;
					if (count > 1) continue;
					if ((count == 1) == withArg) { found = m; break; }
					if (found == null) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Invoke(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, arg != null);
			if (m == null) return null;
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				// An exception thrown by a message leaves this call and unwinds Frame, so scripts
				// later in the loop miss that message; the engine logs such an exception and goes
				// on with the other scripts.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// Calls a message if the component has it; a message that returns IEnumerator runs as a coroutine.
		internal static bool Call(Component c, string name, object arg = null)
		{
			if (FindMethod(c.GetType(), name, arg != null) == null) return false;
			IEnumerator routine = Invoke(c, name, arg) as IEnumerator;
			if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine, name);
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner == owner && (methodName == null || co.methodName == methodName)) Finish(co);
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			if (co.frame == Time.frameCount) return false;
			object wait = co.wait;
			if (wait is WaitForSeconds) return Time.clock >= co.until - 1E-06;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return true;
		}

		// A coroutine that waited for this one goes on in the same frame, as in the engine.
		static void Resume(Coroutine co)
		{
			Step(co);
			if (!co.done) return;
			foreach (Coroutine waiter in coroutines.ToArray())
			{
				if (waiter.wait == co && !waiter.done && waiter.frame != Time.frameCount) Resume(waiter);
			}
		}

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch
			{
				Finish(co);
				// Likewise, an exception from a coroutine ends it and is rethrown to whatever
				// stepped it, where the engine only logs it.
				throw;
			}
			if (!more)
			{
				Finish(co);
				return;
			}
			object wait = co.routine.Current;
			if (wait is IEnumerator) wait = StartCoroutine(co.owner, (IEnumerator)wait, null);
			if (wait is WaitForSeconds) co.until = Time.clock + ((WaitForSeconds)wait).seconds;
			co.wait = wait;
		}
	}
}
