// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutine yield types and the attributes the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The menu name is dropped; in Unity it places the script in the Add Component menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { internal readonly Type type; public RequireComponent(Type requiredComponent) { type = requiredComponent; } }

	public enum Space { World = 0, Self = 1 }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	// A running coroutine: what it waits for is kept by the stand-in's scheduler (StandIn.cs).
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;
	}

	public class Object
	{
		static int nextId;
		internal bool destroyed;
		readonly int id = ++nextId;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			// Anything other than a GameObject or Component is marked destroyed at once, so it
			// already compares equal to null when Destroy returns; Unity's Destroy takes effect
			// only after the current Update loop.
			if (obj is GameObject go) StandIn.DestroyGameObject(go);
			else if (obj is Component c) StandIn.DestroyComponent(c);
			else obj.destroyed = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = StandIn.Clone(original);
			Transform t = copy is GameObject g ? g.transform : copy is Component c ? c.transform : null;
			if (!ReferenceEquals(t, null)) { t.position = position; t.rotation = rotation; }
			return copy;
		}

		// Live scene objects of the type, active ones only, in an array of that element type.
		public static Object[] FindSceneObjectsOfType(Type type)
		{
			var found = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type)) {
				foreach (GameObject g in StandIn.gameObjects) if (g.activeInHierarchy) found.Add(g);
			} else {
				foreach (Component c in StandIn.components)
					if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) found.Add(c);
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		// Loading a level keeps every object here, so there is nothing to mark.
		public static void DontDestroyOnLoad(Object target) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeFlag = true;
		readonly Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			trans = new Transform();
			trans.go = this;
			comps.Add(trans);
			StandIn.gameObjects.Add(this);
			StandIn.Added(trans);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return trans; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { return activeFlag && !destroyed && (ReferenceEquals(trans.parentT, null) || trans.parentT.go.activeInHierarchy); }
		}
		// The old Unity 3 flag.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (activeFlag == value || destroyed) return;
			var before = new List<KeyValuePair<GameObject, bool>>();
			foreach (GameObject g in StandIn.Subtree(this)) before.Add(new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy));
			activeFlag = value;
			foreach (var p in before) {
				bool now = p.Key.activeInHierarchy;
				if (now != p.Value) StandIn.ActivationChanged(p.Key, now);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		// Adds what [RequireComponent] asks for first, as Unity does.
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = StandIn.NewComponent(this, componentType);
			StandIn.Added(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		// By C# type name, any namespace, base classes included.
		public Component GetComponent(string type)
		{
			foreach (Component c in comps)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var found = new List<T>();
			foreach (GameObject g in StandIn.Subtree(this))
				if (includeInactive || g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName) { StandIn.SendMessage(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { StandIn.SendMessage(this, methodName, value, true); }

		// By name, or by a path "Parent/Child" ("/Root/Child" anchored at a root); active objects only.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in StandIn.gameObjects) {
				if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) {
					t = t.parentT;
					ok = !ReferenceEquals(t, null) && t.go.name == parts[i];
				}
				if (ok && (!rooted || ReferenceEquals(t.parentT, null))) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		// The old Unity 3 flag: the GameObject's active state.
		public bool active { get { return go.active; } set { go.SetActive(value); } }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour && awoken && !destroyed && go.activeInHierarchy)
					StandIn.Message(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position
		{
			get { return ReferenceEquals(parentT, null) ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = ReferenceEquals(parentT, null) ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return ReferenceEquals(parentT, null) ? localRot : parentT.rotation * localRot; }
			set { localRot = ReferenceEquals(parentT, null) ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			// Multiplies the scales axis by axis and ignores any rotation of the parents; Unity's
			// lossyScale takes rotated parents into account, so the two differ under a rotated,
			// non-uniformly scaled parent.
			get { return ReferenceEquals(parentT, null) ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		// Setting the parent keeps the world position, rotation and (roughly) scale, as Unity does.
		public Transform parent
		{
			get { return parentT; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (!ReferenceEquals(parentT, null)) parentT.children.Remove(this);
				parentT = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = ReferenceEquals(value, null) ? Vector3.one : value.lossyScale;
				localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localRot * Vector3.Scale(localScl, p) + localPos;
			return ReferenceEquals(parentT, null) ? q : parentT.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = ReferenceEquals(parentT, null) ? p : parentT.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRot) * (q - localPos);
			return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(xAngle, yAngle, zAngle, Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Quaternion e = Quaternion.Euler(xAngle, yAngle, zAngle);
			if (relativeTo == Space.Self) localRot = localRot * e;
			else rotation = e * rotation;
		}
		// The old two-argument form: a world axis through the object's own position, the angle in radians.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
		// In the object's own axes, as Unity's default Space.Self.
		public void Translate(Vector3 translation) { position += rotation * translation; }
	}
}
