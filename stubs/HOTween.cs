// Stand-in for HOTween (Holoville), the tweening library: tweens of float and Vector3 fields or
// properties by name, the eases the game uses, delays, callbacks, and sequences that loop.
// As in the real library, Init makes a hidden GameObject whose behaviour advances every live tween
// each frame by Time.deltaTime (scaled).
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only these four eases exist in this stub; HOTween's EaseType has many more, such as Linear.
	/// </summary>
	public enum EaseType
	{
		EaseInOutCubic,
		EaseInOutQuint,
		EaseInOutQuad,
		EaseOutQuad
	}

	public enum LoopType
	{
		Restart
	}

	public interface IHOTweenComponent
	{
	}

	public class HOTween
	{
		internal static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static HOTweenComponent driver;
		static bool renameInstance;

		// Makes the hidden object that drives the tweens (again, when a scene reset destroyed it).
		public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
		{
			renameInstance = p_renameInstanceToCountTweens;
			if (driver != null) return;
			tweens.Clear();
			GameObject go = new GameObject("HOTween");
			if (p_permanentInstance) UnityEngine.Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<HOTweenComponent>();
		}

		// Starts (unless the parms say Pause) a tween of p_target's members named in p_parms.
		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener t = new Tweener(p_target, p_duration, p_parms);
			Add(t);
			return t;
		}

		internal static void Add(ABSTweenComponent t)
		{
			if (driver == null) Init(true, false, false);
			if (!tweens.Contains(t)) tweens.Add(t);
		}

		internal static void Update(float dt)
		{
			foreach (ABSTweenComponent t in tweens.ToArray())
			{
				if (!tweens.Contains(t)) continue;
				if (t.Advance(dt)) tweens.Remove(t);
			}
			if (renameInstance && driver != null) driver.gameObject.name = "HOTween : " + tweens.Count;
		}
	}

	internal class HOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}

	public class TweenParms
	{
		internal class PropData
		{
			public string name;
			public object endValue;
			public bool isRelative;
		}

		internal readonly List<PropData> props = new List<PropData>();
		internal EaseType easeType = EaseType.EaseOutQuad; // the library's default
		internal float delay;
		internal bool paused;
		internal TweenDelegate.TweenCallback onPlay, onRewinded, onStepComplete;

		public TweenParms Prop(string p_propName, object p_endValOrPlugin)
		{
			return Prop(p_propName, p_endValOrPlugin, false);
		}

		public TweenParms Prop(string p_propName, object p_endValOrPlugin, bool p_isRelative)
		{
			props.Add(new PropData { name = p_propName, endValue = p_endValOrPlugin, isRelative = p_isRelative });
			return this;
		}

		public TweenParms Ease(EaseType p_easeType) { easeType = p_easeType; return this; }
		public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
		public TweenParms Pause() { paused = true; return this; }
		public TweenParms OnPlay(TweenDelegate.TweenCallback p_function) { onPlay = p_function; return this; }
		public TweenParms OnRewinded(TweenDelegate.TweenCallback p_function) { onRewinded = p_function; return this; }
		public TweenParms OnStepComplete(TweenDelegate.TweenCallback p_function) { onStepComplete = p_function; return this; }
	}

	public class SequenceParms
	{
		internal int loops = 1;

		// p_loops: how many times the sequence plays; -1 forever.
		public SequenceParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			return this;
		}
	}

	public class Tweener : ABSTweenComponent
	{
		class Member
		{
			public FieldInfo field;
			public PropertyInfo property;
			public object endValue;
			public bool isRelative;
			public bool isVector;
			public float startF, endF;
			public Vector3 startV, endV;
		}

		readonly object target;
		readonly TweenParms parms;
		readonly List<Member> members = new List<Member>();
		bool startupDone;  // start values captured
		bool started;      // OnPlay sent since the last rewind
		float elapsed;     // standalone play time, delay included

		internal Tweener(object p_target, float p_duration, TweenParms p_parms)
		{
			target = p_target;
			duration = p_duration;
			parms = p_parms;
			isPaused = p_parms.paused;
			Type type = p_target.GetType();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (TweenParms.PropData p in p_parms.props)
			{
				Member m = new Member { endValue = p.endValue, isRelative = p.isRelative };
				m.field = type.GetField(p.name, flags);
				if (m.field == null) m.property = type.GetProperty(p.name, flags);
				if (m.field == null && m.property == null)
				{
					Debug.Log("HOTween : " + type.Name + " has no field or property named " + p.name + ": ignored");
					continue;
				}
				// Only Vector3 members are tweened as vectors; any other type goes through
				// Convert.ToSingle, unlike HOTween, which also tweens types such as Color and
				// Quaternion through its plugins.
				m.isVector = (m.field != null ? m.field.FieldType : m.property.PropertyType) == typeof(Vector3);
				members.Add(m);
			}
		}

		internal override bool TargetIsGone()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return !ReferenceEquals(o, null) && o == null;
		}

		object GetValue(Member m) { return m.field != null ? m.field.GetValue(target) : m.property.GetValue(target, null); }

		void SetValue(Member m, object v)
		{
			if (m.field != null) m.field.SetValue(target, v);
			else m.property.SetValue(target, v, null);
		}

		void Startup()
		{
			startupDone = true;
			foreach (Member m in members)
			{
				if (m.isVector)
				{
					m.startV = (Vector3)GetValue(m);
					Vector3 end = (Vector3)m.endValue;
					m.endV = m.isRelative ? m.startV + end : end;
				}
				else
				{
					m.startF = Convert.ToSingle(GetValue(m));
					float end = Convert.ToSingle(m.endValue);
					m.endF = m.isRelative ? m.startF + end : end;
				}
			}
		}

		void Apply(float fraction)
		{
			foreach (Member m in members)
			{
				if (m.isVector) SetValue(m, m.startV + (m.endV - m.startV) * fraction);
				else SetValue(m, m.startF + (m.endF - m.startF) * fraction);
			}
		}

		// Puts the tween at time t (0..duration, delay not counted), sending the callbacks on the way.
		internal override void GoTo(float t)
		{
			if (TargetIsGone()) return;
			if (!startupDone) Startup();
			if (!started)
			{
				started = true;
				if (parms.onPlay != null) parms.onPlay();
			}
			bool done = t >= duration;
			Apply(done ? 1f : Ease(parms.easeType, t / duration));
			if (done && !isComplete)
			{
				isComplete = true;
				if (parms.onStepComplete != null) parms.onStepComplete();
			}
		}

		internal override void Rewind()
		{
			elapsed = 0f;
			if (!startupDone) return;
			Apply(0f);
			started = false;
			isComplete = false;
			if (parms.onRewinded != null) parms.onRewinded();
		}

		internal override bool Advance(float dt)
		{
			if (isKilled || TargetIsGone()) return true;
			if (isPaused) return false;
			elapsed += dt;
			if (elapsed < parms.delay) return false;
			GoTo(Mathf.Min(elapsed - parms.delay, duration));
			return isComplete;
		}

		internal override void KillMembers() { }

		// Robert Penner's eases, t and result in 0..1.
		static float Ease(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.EaseInOutQuad:
					return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case EaseType.EaseInOutCubic:
					return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
				case EaseType.EaseInOutQuint:
				{
					if (t < 0.5f) return 16f * t * t * t * t * t;
					float u = t - 1f;
					return 1f + 16f * u * u * u * u * u;
				}
				default: // EaseOutQuad
					return t * (2f - t);
			}
		}
	}

	// Plays its parts one after another; created paused (Play starts it), loops as its parms say.
	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			public float start;
			public float length;
			public ABSTweenComponent member; // null: an interval
		}

		readonly List<Item> items = new List<Item>();
		readonly int loops;
		int completedLoops;
		float position; // in the current loop

		public Sequence(SequenceParms p_parms)
		{
			loops = p_parms.loops;
			isPaused = true;
			HOTween.Add(this);
		}

		// The member is played by this sequence from now on, not on its own. Returns the new duration.
		public float Append(IHOTweenComponent p_twMember)
		{
			ABSTweenComponent member = (ABSTweenComponent)p_twMember;
			HOTween.tweens.Remove(member);
			items.Add(new Item { start = duration, length = member.duration, member = member });
			duration += member.duration;
			return duration;
		}

		public float AppendInterval(float p_duration)
		{
			items.Add(new Item { start = duration, length = p_duration });
			duration += p_duration;
			return duration;
		}

		// Members that the sequence has reached, at their local time.
		internal override void GoTo(float t)
		{
			foreach (Item item in items)
				if (item.member != null && !item.member.isKilled && !item.member.isComplete && t >= item.start)
					item.member.GoTo(Mathf.Min(t - item.start, item.length));
		}

		internal override void Rewind()
		{
			position = 0f;
			for (int i = items.Count - 1; i >= 0; i--)
				if (items[i].member != null && !items[i].member.isKilled) items[i].member.Rewind();
		}

		internal override bool TargetIsGone() { return false; }

		internal override bool Advance(float dt)
		{
			if (isKilled) return true;
			if (isPaused) return false;
			position += dt;
			while (position >= duration)
			{
				GoTo(duration);
				completedLoops++;
				if (loops >= 0 && completedLoops >= loops) { isComplete = true; return true; }
				float rest = position - duration;
				Rewind();
				position = rest;
				if (duration <= 0f) return true;
			}
			GoTo(position);
			return false;
		}

		internal override void KillMembers()
		{
			foreach (Item item in items)
				if (item.member != null) item.member.Kill();
		}
	}
}

namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal float duration;
		internal bool isPaused;
		internal bool isKilled;
		internal bool isComplete;

		public void Play()
		{
			if (isKilled) return;
			isPaused = false;
			HOTween.Add(this);
		}

		public void Pause() { isPaused = true; }

		public void Kill()
		{
			if (isKilled) return;
			isKilled = true;
			HOTween.tweens.Remove(this);
			KillMembers();
		}

		internal abstract bool Advance(float dt); // true when finished
		internal abstract void GoTo(float t);
		internal abstract void Rewind();
		internal abstract bool TargetIsGone();
		internal abstract void KillMembers();
	}

	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

// Namespaces the game imports; nothing from them is used.
namespace Holoville.HOTween.Plugins.Core
{
	public abstract class ABSTweenPlugin
	{
	}
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3 : Holoville.HOTween.Plugins.Core.ABSTweenPlugin
	{
	}
}
