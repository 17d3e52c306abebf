// Stand-in for DOTween (DG.Tweening): a tween moves its value linearly over the engine's frames.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening {
	public delegate T DOGetter<T> ();
	public delegate void DOSetter<T> (T value);

	public static class DOTween {
		public static void To (DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) {
			Vector2 start = getter ();
			Engine.startCoroutine (null, tween (k => setter (start + (endValue - start) * k), duration), false);
		}

		// Sets the share k of the way, from 0 up to 1 at the end.
		internal static IEnumerator tween (Action<float> set, float duration) {
			for (float t = 0; t < duration; t += Time.deltaTime) {
				set (t / duration);
				yield return null;
			}
			set (1);
		}
	}

	public class Tween {
		internal float delay;
	}

	public static class TweenSettingsExtensions {
		public static Tween SetDelay (this Tween tween, float delay) {
			tween.delay = delay;
			return tween;
		}
	}

	public static class ShortcutExtensions {
		public static Tween DOFade (this Material material, float endValue, float duration) {
			Tween fade = new Tween ();
			Engine.startCoroutine (null, fadeAfterDelay (fade, material, endValue, duration), false);
			return fade;
		}

		// A tween starts on the next frame, after its delay, from the value it finds then.
		static IEnumerator fadeAfterDelay (Tween fade, Material material, float endValue, float duration) {
			yield return null;
			yield return new WaitForSeconds (fade.delay);
			float start = material.color.a;
			IEnumerator frames = DOTween.tween (k => material.color.a = start + (endValue - start) * k, duration);
			while (frames.MoveNext ()) {
				yield return frames.Current;
			}
		}
	}
}
