// Stand-in for the Unity engine's static services, plus Host: what the host program calls to build
// scenes and run frames, and what it sets as this frame's input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<string> levels = new List<string>();
		internal static string pending;
		/// <summary>Builds the objects of the named scene; set by the host.</summary>
		public static Action<string> Build;
		public static List<Touch> Touches = new List<Touch>();
		public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		/// <summary>A fresh start of the program: nothing kept from an earlier run.</summary>
		public static void Reset() {
			PlayerPrefs.store.Clear();
			levels.Clear();
			pending = null;
			Time.clock = 0;
			Time.timeScale = 1;
			AudioListener.pause = false;
		}
		/// <summary>Drops the current scene and builds the named one.</summary>
		public static void Load(string level) {
			objects.Clear();
			if (!levels.Contains(level)) levels.Add(level);
			Application.loadedLevelName = level;
			Application.loadedLevel = levels.IndexOf(level);
			Time.sinceLoad = 0;
			Console.WriteLine("[level] " + level);
			Build(level);
		}
		/// <summary>One frame: Start where due, Update, then invokes and coroutines; a requested load ends it.</summary>
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.clock += Time.deltaTime;
			Time.sinceLoad += Time.deltaTime;
			var scripts = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (var s in scripts.Where(s => !s.started)) {
				s.started = true;
				Call(s, "Start");
			}
			foreach (var s in scripts) Call(s, "Update");
			foreach (var s in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList()) s.RunTimers();
			if (pending != null) {
				var level = pending;
				pending = null;
				Load(level);
			}
		}
		/// <summary>Calls a script's method by name, as the engine sends messages; an error is logged, not thrown.</summary>
		internal static object Call(object script, string method, object value = null) {
			var m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				return m?.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine("[error] " + method + ": " + e.InnerException.Message);
				return null;
			}
		}
	}
	public static class Time {
		internal static double clock, sinceLoad;
		public static float deltaTime, timeScale = 1;
		public static float timeSinceLevelLoad { get { return (float)sinceLoad; } }
	}
	public static class PlayerPrefs {
		internal static Dictionary<string, object> store = new Dictionary<string, object>();
		static T Get<T>(string key, T missing) { return store.TryGetValue(key, out var v) && v is T t ? t : missing; }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static void SetFloat(string key, float value) { store[key] = value; }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static void SetString(string key, string value) { store[key] = value; }
		public static string GetString(string key) { return Get(key, ""); }
	}
	public static class Screen {
		public static int width = 800, height = 480, sleepTimeout;
	}
	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}
	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>Loads at the end of this frame.</summary>
		public static void LoadLevel(string name) { Host.pending = name; }
		public static void LoadLevel(int index) { Host.pending = Host.levels[index]; }
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
		public static void Quit() { Console.WriteLine("[quit]"); }
	}
	public static class Input {
		public static int touchCount { get { return Host.Touches.Count; } }
		public static Touch GetTouch(int index) { return Host.Touches[index]; }
		public static bool GetKey(KeyCode key) { return Host.Keys.Contains(key); }
	}
	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}
	public static class Handheld {
		public static void Vibrate() { Console.WriteLine("[vibrate]"); }
	}
	public static class Physics {
		/// <summary>The nearest active box collider that the ray enters, its box aligned to the world axes.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (var c in Object.FindObjectsOfType<BoxCollider>()) {
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3 && near <= far; i++) {
					float half = c.size[i] * c.transform.localScale[i] / 2, o = ray.origin[i] - c.transform.position[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-6f) {
						if (Math.Abs(o) > half) near = float.MaxValue;
						continue;
					}
					float t1 = (-half - o) / d, t2 = (half - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = near };
			}
			return hitInfo.collider != null;
		}
	}
}
