// Stand-in for Unity's player loop: Awake, Start, Update, coroutines and invokes on a frame clock.
// Its driver (step, click, press, quit, clear) is not Unity API: it does what the player and the
// engine's window would.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeAt;
			public bool invoke;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();

		// Calls the method of that name on the target, if it has one.
		internal static void call (object target, string methodName, params object[] args) {
			MethodInfo method = target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		internal static void awake (Component c) {
			if (c is MonoBehaviour) {
				call (c, "Awake");
			}
		}

		// Runs the routine to its first yield; an owner of null is the engine itself.
		internal static void startCoroutine (MonoBehaviour owner, IEnumerator body, bool invoke) {
			Routine r = new Routine { owner = owner, body = body, invoke = invoke };
			routines.Add (r);
			resume (r);
		}

		static void resume (Routine r) {
			if (!r.body.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wakeAt = Time.time + (wait == null ? 0 : wait.seconds);
		}

		// A repeat rate below zero calls the method once.
		internal static IEnumerator invoke (MonoBehaviour owner, string methodName, float time, float repeatRate) {
			yield return new WaitForSeconds (time);
			while (true) {
				call (owner, methodName);
				if (repeatRate < 0) {
					yield break;
				}
				yield return new WaitForSeconds (repeatRate);
			}
		}

		static bool live (MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void frame () {
			Time.time += Time.deltaTime;
			List<MonoBehaviour> all = new List<MonoBehaviour> ();
			foreach (GameObject g in objects) {
				all.AddRange (g.GetComponents<MonoBehaviour> ());
			}
			foreach (MonoBehaviour b in all) {
				if (!b.started && live (b)) {
					b.started = true;
					call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in all) {
				if (b.started && live (b)) {
					call (b, "Update");
				}
			}
			// Coroutines end with their object; invokes go on while it is inactive.
			foreach (Routine r in routines.ToArray ()) {
				if (r.owner is not null && (r.owner.destroyed || !r.invoke && !r.owner.gameObject.activeInHierarchy)) {
					routines.Remove (r);
				} else if (routines.Contains (r) && Time.time + 0.0001f >= r.wakeAt) {
					resume (r);
				}
			}
		}

		public static void step (float seconds) {
			for (float t = Time.deltaTime; t <= seconds + 0.0001f; t += Time.deltaTime) {
				frame ();
			}
		}

		public static void click () {
			Input.mouseDown = true;
			frame ();
			Input.mouseDown = false;
		}

		// Presses the button at that scene path if it is active and interactable.
		public static bool press (string path) {
			GameObject g = GameObject.Find (path);
			Button button = g == null ? null : g.GetComponent<Button> ();
			if (button == null || !button.interactable || !button.enabled) {
				return false;
			}
			button.onClick.Invoke ();
			return true;
		}

		public static void quit () {
			foreach (GameObject g in objects.ToArray ()) {
				foreach (Component c in g.components.ToArray ()) {
					call (c, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Save ();
		}

		public static void clear () {
			foreach (GameObject g in objects.ToArray ()) {
				Object.Destroy (g);
			}
			routines.Clear ();
			Time.time = 0;
		}
	}
}
