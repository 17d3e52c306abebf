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

	public static class ShortcutExtensions {
		public static void DOFade (this Material material, float endValue, float duration) {
			float start = material.color.a;
			Engine.startCoroutine (null, DOTween.tween (k => material.color.a = start + (endValue - start) * k, duration), false);
		}
	}
}
