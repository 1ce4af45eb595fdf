// Stand-in for HOTween (the tween library): tweeners and sequences with loops, delay and eases.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal float delay;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onComplete;
		internal bool paused;
		float elapsed;

		public bool isComplete { get; internal set; }
		public bool destroyed { get; internal set; }

		// One loop, without the delay.
		internal abstract float loopDuration { get; }
		internal float fullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + loopDuration * Math.Max(loops, 1); } }

		public void Play () { paused = false; }

		public void Kill ()
		{
			destroyed = true;
			HOTween.Remove(this);
		}

		internal void Step (float dt) { if (!paused) GoTo(elapsed + dt); }

		// Puts the tween at time t (delay included); reaching the end sets the end values and calls OnComplete once.
		internal void GoTo (float t)
		{
			if (isComplete) return;
			elapsed = t;
			t -= delay;
			if (t < 0f) return;
			float d = loopDuration;
			if (loops >= 0 && t >= d * Math.Max(loops, 1))
			{
				Apply(Math.Max(loops - 1, 0), 1f);
				if (destroyed) return;
				isComplete = true;
				if (onComplete != null) onComplete();
				return;
			}
			int loop = d > 0f ? (int)(t / d) : 0;
			Apply(loop, d > 0f ? (t - loop * d) / d : 1f);
		}

		internal abstract void Apply (int loop, float u);
	}
}

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		class Prop { public MemberInfo member; public object start, end; }

		internal object target;
		float duration;
		EaseType ease;
		List<Prop> props = new List<Prop>();
		bool started;

		internal Tweener (object target, float duration, TweenParms p, bool from)
		{
			this.target = target;
			this.duration = duration;
			ease = p.ease; loops = p.loops; loopType = p.loopType; delay = p.delay; autoKill = p.autoKill; onComplete = p.onComplete;
			const BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			foreach (KeyValuePair<string, object> kv in p.props)
			{
				MemberInfo m = (MemberInfo)target.GetType().GetProperty(kv.Key, f) ?? target.GetType().GetField(kv.Key, f);
				if (m == null) throw new MissingMemberException(target.GetType().Name, kv.Key);
				props.Add(new Prop { member = m, end = kv.Value });
			}
			if (!from) return;
			// From: the given values become the start, the current ones the end.
			started = true;
			foreach (Prop pr in props)
			{
				pr.start = pr.end;
				pr.end = Get(pr.member);
				Set(pr.member, pr.start);
			}
		}

		internal override float loopDuration { get { return duration; } }

		internal override void Apply (int loop, float u)
		{
			UnityEngine.Object uo = target as UnityEngine.Object;
			if (!ReferenceEquals(uo, null) && uo == null) { Kill(); return; }
			if (!started)
			{
				started = true;
				foreach (Prop pr in props) pr.start = Get(pr.member);
			}
			// Odd loops of a yoyo run backwards; YoyoInverse also inverts the ease on the way back.
			bool back = loopType != LoopType.Restart && loop % 2 == 1;
			float k = !back ? Ease(ease, u) : loopType == LoopType.Yoyo ? Ease(ease, 1f - u) : 1f - Ease(ease, u);
			foreach (Prop pr in props) Set(pr.member, Lerp(pr.start, pr.end, k));
		}

		object Get (MemberInfo m) { return m is PropertyInfo ? ((PropertyInfo)m).GetValue(target, null) : ((FieldInfo)m).GetValue(target); }

		void Set (MemberInfo m, object v)
		{
			if (m is PropertyInfo) ((PropertyInfo)m).SetValue(target, v, null);
			else ((FieldInfo)m).SetValue(target, v);
		}

		static float Ease (EaseType e, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			const double s = 1.70158;
			double x = t;
			switch (e)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x));
				case EaseType.EaseInBack: return (float)(x * x * ((s + 1) * x - s));
				case EaseType.EaseOutBack: x -= 1; return (float)(x * x * ((s + 1) * x + s) + 1);
				case EaseType.EaseInOutCirc: return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (1 + Math.Sqrt(1 - (2 * x - 2) * (2 * x - 2))) / 2);
				case EaseType.EaseOutElastic: return (float)(Math.Pow(2, -10 * x) * Math.Sin((x - 0.075) * 2 * Math.PI / 0.3) + 1);
			}
			// Every other EaseType falls back to this quadratic ease-out, while HOTween gives each
			// of its ease types its own curve.
			return (float)(1 - (1 - x) * (1 - x));
		}

		static float L (float a, float b, float t) { return a + (b - a) * t; }

		static object Lerp (object a, object b, float t)
		{
			if (t == 0f) return a;
			if (t == 1f) return b;
			if (a is float) return L((float)a, (float)b, t);
			if (a is Vector2) { Vector2 p = (Vector2)a, q = (Vector2)b; return new Vector2(L(p.x, q.x, t), L(p.y, q.y, t)); }
			if (a is Vector3) { Vector3 p = (Vector3)a, q = (Vector3)b; return new Vector3(L(p.x, q.x, t), L(p.y, q.y, t), L(p.z, q.z, t)); }
			if (a is Color) { Color p = (Color)a, q = (Color)b; return new Color(L(p.r, q.r, t), L(p.g, q.g, t), L(p.b, q.b, t), L(p.a, q.a, t)); }
			// Any value that is not a float, Vector2, Vector3 or Color is cast to Quaternion, so
			// other member types fail here; HOTween also tweens ints, rects and strings.
			Quaternion r = (Quaternion)a, w = (Quaternion)b;
			float sg = (r.x * w.x + r.y * w.y + r.z * w.z + r.w * w.w) < 0f ? -1f : 1f;
			float x = L(r.x, sg * w.x, t), y = L(r.y, sg * w.y, t), z = L(r.z, sg * w.z, t), v = L(r.w, sg * w.w, t);
			float n = (float)Math.Sqrt(x * x + y * y + z * z + v * v);
			return new Quaternion(x / n, y / n, z / n, v / n);
		}
	}

	// Tweens placed on a time line; paused until Play.
	public class Sequence : ABSTweenComponent
	{
		List<KeyValuePair<float, ABSTweenComponent>> items = new List<KeyValuePair<float, ABSTweenComponent>>();
		float length;
		int curLoop;

		public Sequence (SequenceParms p)
		{
			// Only the loop count and loop type are taken from the parameters; HOTween's
			// SequenceParms also carries callbacks such as OnComplete.
			loops = p.loops;
			loopType = p.loopType;
			paused = true;
			HOTween.Add(this);
		}

		internal override float loopDuration { get { return length; } }

		public void Insert (float time, IHOTweenComponent twMember)
		{
			ABSTweenComponent t = (ABSTweenComponent)twMember;
			HOTween.Remove(t);
			items.Add(new KeyValuePair<float, ABSTweenComponent>(time, t));
			length = Math.Max(length, time + t.fullDuration);
		}

		public void Append (IHOTweenComponent twMember) { Insert(length, twMember); }

		internal IEnumerable<Tweener> Tweeners ()
		{
			foreach (KeyValuePair<float, ABSTweenComponent> it in items)
				if (it.Value is Tweener) yield return (Tweener)it.Value;
		}

		// A new loop first finishes the previous one, then restarts every member.
		internal override void Apply (int loop, float u)
		{
			// loopType is ignored here, so every loop of a sequence plays forward, whereas HOTween
			// plays the odd loops of a Yoyo sequence backwards.
			if (loop != curLoop)
			{
				Sweep(length);
				foreach (KeyValuePair<float, ABSTweenComponent> it in items) it.Value.isComplete = false;
				curLoop = loop;
			}
			Sweep(u * length);
		}

		void Sweep (float time)
		{
			foreach (KeyValuePair<float, ABSTweenComponent> it in items)
			{
				if (time < it.Key || destroyed) continue;
				it.Value.GoTo(time - it.Key);
				if (it.Value.destroyed) Kill();
			}
		}
	}
}
