// Stand-in for the Unity engine's player loop (UnityEngine): the host's handle (StandIn) and the scene
// bookkeeping behind GameObject/Component: lifecycle messages, SendMessage, coroutines, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives the engine loop for a host: Reset clears every object and restores fixed defaults,
	/// LoadScene wakes the components already built, and each Step advances time, delivers any
	/// pending level load, runs Start then Update, resumes coroutines and simulates physics.
	/// </summary>
	public static class StandIn
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> methodCache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
		static readonly Dictionary<string, int> levelIndices = new Dictionary<string, int>();
		static bool loaded;
		static string pendingLevel;

		// ---- the host's handle ----

		public static void Reset()
		{
			foreach (GameObject g in gameObjects) g.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			gameObjects.Clear();
			components.Clear();
			coroutines.Clear();
			loaded = false;
			pendingLevel = null;
			levelIndices.Clear();
			Time.Reset();
			Random.SetSeed(0);
			Input.Reset();
			Physics.Reset();
			// The screen starts at a fixed 480 by 320, whereas Unity reports the real display
			// size.
			Screen.width = 480;
			Screen.height = 320;
			PlayerPrefs.Reset();
			Application.loadedLevelName = "";
		}

		public static void LoadScene()
		{
			loaded = true;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
		}

		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			// A level load only renames the level and sends OnLevelWasLoaded; nothing is destroyed
			// or built, whereas Unity replaces the scene's objects.
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Application.loadedLevelName = level;
				int index = levelIndices[level];
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && c.go.activeInHierarchy) Message(c, "OnLevelWasLoaded", index);
			}
			for (bool again = true; again;) {
				again = false;
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour b && !b.started && b.awoken && Live(b)) {
						b.started = true;
						again = true;
						Message(b, "Start");
					}
				}
			}
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && b.started && Live(b)) Message(b, "Update");
			ResumeCoroutines();
			// Physics runs once per Step with the frame's deltaTime after Update, whereas Unity
			// steps physics at a fixed timestep before Update.
			Physics.Simulate(Time.deltaTime);
		}

		public static void QueueTouch(int fingerId, TouchPhase phase, Vector2 position) { Input.Queue(fingerId, phase, position); }
		public static void SetSeed(int seed) { Random.SetSeed(seed); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static string PlayerPrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.UseFile(value); } }

		// ---- scene bookkeeping ----

		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

		internal static void LoadLevel(string name)
		{
			// The level index is the order of first load, not Unity's build index.
			if (!levelIndices.ContainsKey(name)) levelIndices[name] = levelIndices.Count + 1;   // 0 is the scene the host built
			pendingLevel = name;
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			var all = new List<GameObject> { root };
			for (int i = 0; i < all.Count; i++)
				foreach (Transform t in all[i].transform.children) all.Add(t.go);
			return all;
		}

		internal static Component NewComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
				throw new ArgumentException("AddComponent: " + type + " is not a component that can be added");
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.comps.Add(c);
			return c;
		}

		// A component joined the scene: once the scene is loaded it wakes at once (if its object is active).
		internal static void Added(Component c)
		{
			components.Add(c);
			if (loaded && c.go.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (!(c is MonoBehaviour b)) return;
			Message(b, "Awake");
			if (Live(b)) Message(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			if (!loaded) return;
			foreach (Component c in g.comps.ToArray()) {
				if (c.destroyed) continue;
				if (nowActive) {
					if (!c.awoken) Wake(c);
					else if (c is MonoBehaviour b && b.enabled) Message(b, "OnEnable");
				} else if (c is MonoBehaviour b) {
					if (c.awoken && b.enabled) Message(b, "OnDisable");
					StopCoroutines(b);
				}
			}
		}

		/// <summary>
		/// Destruction takes effect at once, whereas Unity defers it to the end of the frame.
		/// </summary>
		internal static void DestroyGameObject(GameObject g)
		{
			foreach (GameObject x in Subtree(g))
				if (x.activeInHierarchy) ActivationChanged(x, false);   // OnDisable, coroutines stopped
			foreach (GameObject x in Subtree(g)) {
				foreach (Component c in x.comps) { c.destroyed = true; components.Remove(c); if (c is MonoBehaviour b) StopCoroutines(b); }
				x.destroyed = true;
				gameObjects.Remove(x);
			}
			Transform p = g.transform.parentT;
			if (!ReferenceEquals(p, null)) p.children.Remove(g.transform);
		}

		internal static void DestroyComponent(Component c)
		{
			// Destroying a Transform is silently ignored, whereas Unity logs an error.
			if (c is Transform) return;
			if (c is MonoBehaviour b) {
				if (loaded && b.awoken && Live(b)) Message(b, "OnDisable");
				StopCoroutines(b);
			}
			c.destroyed = true;
			c.go.comps.Remove(c);
			components.Remove(c);
		}

		// ---- Instantiate: the object with its children and components, fields copied by reflection ----

		internal static Object Clone(Object original)
		{
			var map = new Dictionary<Object, Object>();
			var created = new List<KeyValuePair<Component, Component>>();
			GameObject src = original is Component oc ? oc.go : original as GameObject;
			if (ReferenceEquals(src, null)) return original.ShallowCopy();
			GameObject root = CopyTree(src, null, map, created);
			root.name = src.name + "(Clone)";
			foreach (var p in created) CopyFields(p.Key, p.Value, map);
			foreach (var p in created) Added(p.Value);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> created)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeFlag = src.activeFlag;
			map[src] = g;
			map[src.transform] = g.transform;
			if (!ReferenceEquals(parent, null)) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.comps) {
				if (c is Transform) continue;
				Component n = NewComponent(g, c.GetType());
				map[c] = n;
				created.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children) CopyTree(child.go, g.transform, map, created);
			return g;
		}

		// What Unity serializes: public fields of the game's classes, every field of the engine's own.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					// Private fields marked SerializeField are skipped, although Unity clones
					// them.
					if (f.IsInitOnly || (!engine && !f.IsPublic)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(Remap(e, map));
				return copy;
			}
			return v;
		}

		// ---- messages: methods found by name, private ones and those of base classes included ----

		static List<MethodInfo> Methods(Type type, string name)
		{
			if (!methodCache.TryGetValue(type, out var byName)) methodCache[type] = byName = new Dictionary<string, List<MethodInfo>>();
			if (byName.TryGetValue(name, out var list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			byName[name] = list;
			return list;
		}

		// Calls the message method on one behaviour; false when it has none. A method returning IEnumerator
		// runs as a coroutine. A method without a parameter also takes a message that carries a value.
		internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			MethodInfo chosen = null;
			foreach (MethodInfo m in Methods(b.GetType(), name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { chosen = m; break; }
				if (ps.Length == 0 && chosen == null) chosen = m;
			}
			if (chosen == null) return false;
			try {
				object r = chosen.Invoke(b, chosen.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e) StartCoroutine(b, e);
			} catch (TargetInvocationException ex) {
				LogException(ex.InnerException);
			}
			return true;
		}
		internal static void Message(Component c, string name) { if (c is MonoBehaviour b) Call(b, name, null, false); }
		internal static void Message(Component c, string name, object arg) { if (c is MonoBehaviour b) Call(b, name, arg, true); }

		// To every behaviour of the object (disabled ones too, as Unity); inactive objects get nothing.
		internal static void SendMessage(GameObject g, string name, object value, bool hasArg)
		{
			if (!g.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && Call(b, name, value, hasArg)) received = true;
			if (!received)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Unity logs an exception thrown by a script and goes on with the frame.
		internal static void LogException(Exception e)
		{
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + at);
			Console.Error.WriteLine(e.ToString());
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		// Runs to the next yield and notes what to wait for: a frame (null or anything else), scaled seconds,
		// another coroutine, or a nested IEnumerator started as a coroutine.
		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); } catch (Exception e) { LogException(e); more = false; }
			if (!more) { co.done = true; return; }
			object y = co.routine.Current;
			co.resumeFrame = Time.frameCount + 1;
			co.resumeTime = 0;
			co.waitFor = null;
			if (y is WaitForSeconds w) co.resumeTime = Time.exactTime + w.seconds;
			else if (y is Coroutine other) co.waitFor = other;
			else if (y is IEnumerator nested) co.waitFor = StartCoroutine(co.owner, nested);
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner == null) { co.done = true; continue; }
				if (Time.frameCount < co.resumeFrame || Time.exactTime + 1e-6 < co.resumeTime) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}
	}
}
