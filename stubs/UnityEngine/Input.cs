// Stand-in for the Unity engine's input and screen (UnityEngine): touches come from the host
// (StandIn.QueueTouch) and last one frame; there is no mouse and no keyboard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static readonly List<Touch> queued = new List<Touch>();
		static readonly Dictionary<int, float> lastSeen = new Dictionary<int, float>();
		static Touch[] current = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }

		/// <summary>
		/// Keys and mouse always read as false or zero here, unlike Unity, which reports the real
		/// keyboard and mouse.
		/// </summary>
		public static bool anyKey { get { return false; } }
		public static bool GetMouseButton(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetKeyDown(string name) { return false; }

		internal static void Reset() { queued.Clear(); lastSeen.Clear(); current = new Touch[0]; }
		internal static void Queue(int fingerId, TouchPhase phase, Vector2 position)
		{
			// tapCount is always 1 here, whereas Unity counts quick successive taps.
			queued.Add(new Touch { fingerId = fingerId, phase = phase, position = position, tapCount = 1 });
		}

		// The queued touches become this frame's; deltaTime is against the finger's previous touch.
		internal static void BeginFrame()
		{
			float now = Time.unscaledTime;
			for (int i = 0; i < queued.Count; i++) {
				Touch t = queued[i];
				if (t.phase != TouchPhase.Began && lastSeen.TryGetValue(t.fingerId, out float last)) t.deltaTime = now - last;
				lastSeen[t.fingerId] = now;
				queued[i] = t;
			}
			current = queued.ToArray();
			queued.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
	}
}
