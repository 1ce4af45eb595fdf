// Stand-in for HOTween (the tween library): HOTween.To/From and the tween list, advanced by the engine's frames.
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static HOTweenDriver driver;

		public static Tweener To (object target, float duration, TweenParms parms)
		{
			return (Tweener)Add(new Tweener(target, duration, parms, false));
		}

		// Sets the target to the given values now and tweens back to the current ones.
		public static Tweener From (object target, float duration, TweenParms parms)
		{
			return (Tweener)Add(new Tweener(target, duration, parms, true));
		}

		public static List<Tweener> GetTweenersByTarget (object target, bool includeNestedTweens)
		{
			List<Tweener> res = new List<Tweener>();
			foreach (ABSTweenComponent t in tweens)
			{
				if (t is Tweener && ((Tweener)t).target == target) res.Add((Tweener)t);
				else if (t is Sequence && includeNestedTweens)
					foreach (Tweener nested in ((Sequence)t).Tweeners())
						if (nested.target == target) res.Add(nested);
			}
			return res;
		}

		// A driver object that was destroyed or forgotten by an engine reset takes its tweens with it.
		internal static ABSTweenComponent Add (ABSTweenComponent t)
		{
			if (driver == null)
			{
				tweens.Clear();
				driver = new GameObject("HOTween").AddComponent<HOTweenDriver>();
			}
			tweens.Add(t);
			return t;
		}

		internal static void Remove (ABSTweenComponent t) { tweens.Remove(t); }

		internal static void Update (float dt)
		{
			foreach (ABSTweenComponent t in tweens.ToArray())
			{
				if (t.destroyed || t.isComplete) continue;
				t.Step(dt);
				if (t.isComplete && t.autoKill) t.Kill();
			}
		}
	}

	class HOTweenDriver : MonoBehaviour
	{
		void Update () { HOTween.Update(Time.deltaTime); }
	}

	public interface IHOTweenComponent
	{
		void Kill ();
	}

	public enum EaseType { Linear, EaseOutQuad, EaseInOutQuad, EaseInBack, EaseOutBack, EaseInOutCirc, EaseOutElastic }

	public enum LoopType { Restart, Yoyo, YoyoInverse }

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal float delay;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onComplete;

		// Any field or property of the target by name: float, Vector2, Vector3, Quaternion or Color.
		public TweenParms Prop (string propertyName, object endValue) { props.Add(new KeyValuePair<string, object>(propertyName, endValue)); return this; }
		public TweenParms Ease (EaseType easeType) { ease = easeType; return this; }
		// loops -1 repeats forever.
		public TweenParms Loops (int count, LoopType type) { loops = count; loopType = type; return this; }
		public TweenParms Delay (float seconds) { delay = seconds; return this; }
		public TweenParms AutoKill (bool active) { autoKill = active; return this; }
		public TweenParms OnComplete (TweenDelegate.TweenCallback function) { onComplete = function; return this; }
	}

	public class SequenceParms
	{
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;

		public SequenceParms Loops (int count, LoopType type) { loops = count; loopType = type; return this; }
	}
}

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback ();
	}
}

// Imported by the game but nothing of it is used.
namespace Holoville.HOTween.Plugins { }
