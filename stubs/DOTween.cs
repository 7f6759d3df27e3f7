// Stands in for DOTween (DG.Tweening): tweens of a transform's position, scale and rotation that
// advance with the engine's frames, keep running while their object is inactive and end when
// killed or when their target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutQuad, InBack, OutCubic }

	public enum RotateMode { Fast, LocalAxisAdd }

	public enum LoopType { Restart, Yoyo }

	public class Tweener
	{
		static readonly List<Tweener> running = new List<Tweener>();
		readonly Transform target;
		readonly Func<Vector3> get;
		readonly Action<Vector3> set;
		readonly Vector3 punch;
		readonly int vibrato;
		Vector3 from, to;
		float duration;
		double begin;
		int loops = 1, done;
		bool relative, speedBased, started, backwards, killed;
		Ease ease;
		LoopType loopType;
		TweenCallback onUpdate, onStepComplete, onComplete;

		internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration, Vector3 punch = new Vector3(), int vibrato = 0)
		{
			this.target = target;
			this.get = get;
			this.set = set;
			this.to = to;
			this.duration = duration;
			this.punch = punch;
			this.vibrato = vibrato;
			begin = Engine.time;
			running.Add(this);
		}

		public Tweener SetDelay(float seconds) { begin = Engine.time + seconds; return this; }
		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
		public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
		/// <summary>The duration is read as a speed in units per second.</summary>
		public Tweener SetSpeedBased(bool speedBased = true) { this.speedBased = speedBased; return this; }
		/// <summary>The end value is added to the start value.</summary>
		public Tweener SetRelative(bool relative = true) { this.relative = relative; return this; }
		public Tweener OnUpdate(TweenCallback callback) { onUpdate = callback; return this; }
		public Tweener OnStepComplete(TweenCallback callback) { onStepComplete = callback; return this; }
		public Tweener OnComplete(TweenCallback callback) { onComplete = callback; return this; }

		internal static void StepAll()
		{
			foreach (Tweener t in running.ToArray())
				if (!t.Step()) running.Remove(t);
		}

		internal static void Kill(Transform target)
		{
			foreach (Tweener t in running)
				if (t.target == target) t.killed = true;
		}

		static float Eased(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
				case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
				default: return 1 - (1 - t) * (1 - t);
			}
		}

		Vector3 At(float t)
		{
			if (vibrato > 0) return from + punch * ((float)Math.Sin(t * vibrato * Math.PI) * (1 - t));
			return from + (to - from) * Eased(ease, t);
		}

		/// <summary>False once the tween has ended.</summary>
		bool Step()
		{
			if (killed || !target) return false;
			if (Engine.time < begin - 1e-4) return true;
			if (!started)
			{
				started = true;
				from = get();
				if (relative) to = from + to;
				if (speedBased) duration = Vector3.Distance(from, to) / duration;
			}
			bool end = Engine.time - begin >= duration - 1e-4;
			float t = end ? 1 : (float)((Engine.time - begin) / duration);
			set(At(backwards ? 1 - t : t));
			if (onUpdate != null) Engine.Safe(() => onUpdate());
			if (!end) return true;
			done++;
			begin += duration;
			if (loopType == LoopType.Yoyo) backwards = !backwards;
			if (onStepComplete != null) Engine.Safe(() => onStepComplete());
			if (loops < 0 || done < loops) return !killed;
			killed = true;
			if (onComplete != null) Engine.Safe(() => onComplete());
			return false;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform t, Vector3 end, float duration)
		{
			return new Tweener(t, () => t.localScale, v => t.localScale = v, end, duration);
		}

		public static Tweener DOScaleZ(this Transform t, float end, float duration)
		{
			return new Tweener(t, () => new Vector3(0, 0, t.localScale.z), v => t.localScale = new Vector3(t.localScale.x, t.localScale.y, v.z), new Vector3(0, 0, end), duration);
		}

		public static Tweener DOMove(this Transform t, Vector3 end, float duration)
		{
			return new Tweener(t, () => t.position, v => t.position = v, end, duration);
		}

		public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
		{
			return new Tweener(t, () => new Vector3(0, t.localPosition.y, 0), v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(0, end, 0), duration);
		}

		public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode)
		{
			return new Tweener(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration).SetRelative(mode == RotateMode.LocalAxisAdd);
		}

		/// <summary>Shakes the rotation by punch, fading out; it ends where it started.</summary>
		public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			// Elasticity is ignored here, and the shake is a sine of vibrato half-waves that fades
			// linearly. DOTween uses elasticity for how far each swing goes back past the start.
			return new Tweener(t, () => t.localEulerAngles, v => t.localEulerAngles = v, Vector3.zero, duration, punch, Math.Max(1, vibrato));
		}

		/// <summary>Stops every tween on that transform.</summary>
		public static void DOKill(this Transform t, bool complete = false)
		{
			// The complete flag is ignored, so tweens stop where they are. DOTween with complete
			// set first jumps each tween to its end value and runs its OnComplete.
			Tweener.Kill(t);
		}
	}
}
