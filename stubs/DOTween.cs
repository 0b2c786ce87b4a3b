// Stand-in for DOTween (DG.Tweening): the tweens the scripts start, run with the engine's frames on a
// runner component, each reaching its end value exactly and then calling OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening {
	/// <summary>
	/// Only Yoyo exists here; DOTween's LoopType also has Restart and Incremental.
	/// </summary>
	public enum LoopType { Yoyo }
	/// <summary>
	/// Only three eases exist here, far fewer than DOTween's. Tick treats every value other than
	/// InOutSine and OutCirc as OutQuad, which is also DOTween's default ease.
	/// </summary>
	public enum Ease { OutQuad, InOutSine, OutCirc }

	public class Tween {
		internal UnityEngine.Object target;
		internal Func<Action<float>> start;
		internal Action<float> apply;
		internal float duration, time;
		internal int loops = 1;
		internal Ease ease;
		Action complete;

		public Tween OnComplete(Action action) { complete = action; return this; }
		public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; return this; }
		public Tween SetEase(Ease ease) { this.ease = ease; return this; }

		/// <summary>Moves the tween on; false once it has ended.</summary>
		internal bool Tick(float dt) {
			if (target == null) return false;
			// The start value is taken on the first frame, as DOTween does.
			apply ??= start();
			time += dt;
			int cycle = duration <= 0 ? 1 : (int)(time / duration);
			if (loops >= 0 && cycle >= loops) {
				apply(loops % 2 == 0 && loops > 0 ? 0 : 1);
				complete?.Invoke();
				return false;
			}
			float p = (time - cycle * duration) / duration;
			if (cycle % 2 == 1) p = 1 - p;
			apply(ease == Ease.InOutSine ? (1 - MathF.Cos(MathF.PI * p)) / 2 : ease == Ease.OutCirc ? MathF.Sqrt(1 - (p - 1) * (p - 1)) : 1 - (1 - p) * (1 - p));
			return true;
		}

		internal static Tween To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp) {
			var t = new Tween { target = target, duration = duration, start = () => { T from = get(); return p => set(lerp(from, end, p)); } };
			DOTweenComponent.Add(t);
			return t;
		}
		internal static float Lerp(float a, float b, float p) => a * (1 - p) + b * p;
		internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) => new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
	}

	public static class DOTweenModuleUI {
		public static Tween DOFade(this Graphic g, float alpha, float duration) =>
			Tween.To(g, () => g.color.a, a => g.color.a = a, alpha, duration, Tween.Lerp);
		public static Tween DOFade(this CanvasGroup g, float alpha, float duration) =>
			Tween.To(g, () => g.alpha, a => g.alpha = a, alpha, duration, Tween.Lerp);
		public static Tween DOFillAmount(this Image i, float fill, float duration) =>
			Tween.To(i, () => i.fillAmount, f => i.fillAmount = f, fill, duration, Tween.Lerp);
		public static Tween DOMove(this Transform t, Vector3 position, float duration) =>
			Tween.To(t, () => t.position, v => t.position = v, position, duration, Tween.Lerp);
		public static Tween DOScale(this Transform t, float scale, float duration) =>
			Tween.To(t, () => t.localScale, v => t.localScale = v, new Vector3(scale, scale, scale), duration, Tween.Lerp);
	}
}

namespace DG.Tweening.Core {
	/// <summary>The runner: one per scene, moving every tween on each frame.</summary>
	public class DOTweenComponent : MonoBehaviour {
		static DOTweenComponent instance;
		List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t) {
			// The runner is an ordinary scene object, so a new one is made after a scene change;
			// DOTween instead keeps its [DOTween] object across scene loads.
			if (instance == null) instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			instance.tweens.Add(t);
		}

		void Update() {
			foreach (var t in tweens.ToArray()) if (!t.Tick(Time.deltaTime)) tweens.Remove(t);
		}
	}
}
