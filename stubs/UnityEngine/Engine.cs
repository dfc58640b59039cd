// Stand-in for Unity's player loop, for the host (the example and the tests): Awake, then Start,
// then Update, coroutines, Invoke, delayed Destroy and LateUpdate, frame by frame on a simulated
// clock, and the scene change that Application.LoadLevel asks for, with the new scene's first frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static List<(float at, Action action)> timers = new List<(float, Action)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		/// <summary>Builds the named scene; set by the host.</summary>
		public static Action<string> buildScene;
		internal static string levelToLoad;

		internal static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo method)) {
				// Private methods of base classes count too, as in Unity.
				for (Type t = type; method == null && t != null; t = t.BaseType) {
					method = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				}
				methods[(type, name)] = method;
			}
			return method;
		}

		static void Call(MonoBehaviour b, string name) {
			MethodInfo method = Method(b.GetType(), name);
			if (method != null && !b.gone) method.Invoke(b, null);
		}

		internal static void At(float time, Action action) {
			timers.Add((time, action));
		}

		/// <summary>Runs a coroutine up to its next yield, as StartCoroutine does.</summary>
		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (owner.gone || !routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			routines.Add((owner, routine, Time.time + (wait != null && wait.seconds > 0 ? wait.seconds : 0.0001f)));
		}

		public static void Frame() {
			frame++;
			Time.time = frame * Time.deltaTime;
			List<MonoBehaviour> live = objects.Where(o => !o.gone && o.activeInHierarchy)
				.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.awoken)) {
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in live.Where(b => !b.started && b.enabled)) {
				b.started = true;
				Call(b, "Start");
			}
			Func<MonoBehaviour, bool> running = b => b.started && b.enabled && b.gameObject.activeInHierarchy;
			foreach (MonoBehaviour b in live.Where(running)) {
				Call(b, "Update");
			}
			var due = routines.Where(r => r.wake <= Time.time).ToList();
			routines.RemoveAll(r => r.wake <= Time.time);
			foreach (var r in due) Resume(r.owner, r.routine);
			var ready = timers.Where(t => t.at <= Time.time).ToList();
			timers.RemoveAll(t => t.at <= Time.time);
			foreach (var t in ready) t.action();
			foreach (MonoBehaviour b in live.Where(running)) {
				Call(b, "LateUpdate");
			}
			objects.RemoveAll(o => o.gone);
			Input.keys.Clear();
			Input.touches = new Touch[0];
			if (levelToLoad != null) {
				string level = levelToLoad;
				levelToLoad = null;
				foreach (GameObject o in objects) o.destroyed = true;
				objects.Clear();
				routines.Clear();
				timers.Clear();
				buildScene(level);
				// As in Unity, the loaded scene runs its Awake and Start before any input reaches it.
				Frame();
			}
		}

		/// <summary>Runs as many frames as fit in that much game time.</summary>
		public static void Run(float seconds) {
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
			for (int i = 0; i < frames; i++) Frame();
		}
	}
}
