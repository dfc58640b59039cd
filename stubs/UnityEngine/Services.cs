// Stand-in for Unity's static services: PlayerPrefs (kept in a plain file), Input (set by the
// host for one frame), Time, Screen, Application, Debug, WaitForSeconds and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Kept in memory, written on Save as "key=value" lines to PlayerPrefs.txt in the current folder
	/// (or the file that PLAYERPREFS_FILE names), and read back at the next start.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;

		static string path {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
		}

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					// Where a key stands twice, the later line wins.
					prefs = File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Contains('='))
						.GroupBy(l => l.Substring(0, l.IndexOf('='))).ToDictionary(g => g.Key, g => g.Last().Substring(g.Key.Length + 1)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		public static int GetInt(string key) {
			return Prefs.TryGetValue(key, out string value) && int.TryParse(value, out int i) ? i : 0;
		}

		public static string GetString(string key) {
			return Prefs.TryGetValue(key, out string value) ? value : "";
		}

		public static void SetInt(string key, int value) {
			Prefs[key] = value.ToString();
		}

		public static void SetString(string key, string value) {
			Prefs[key] = value;
		}

		public static void Save() {
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll() {
			Prefs.Clear();
		}
	}

	public enum KeyCode { LeftArrow, RightArrow, L }

	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>Set by the host; cleared after the frame.</summary>
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown(KeyCode key) {
			return keys.Contains(key);
		}

		/// <summary>Holds the key down for the next frame; for the host.</summary>
		public static void Press(KeyCode key) {
			keys.Add(key);
		}
	}

	public static class Time {
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	public static class Application {
		/// <summary>At the end of the frame the scene's objects go and the host builds that scene.</summary>
		public static void LoadLevel(string name) {
			Engine.levelToLoad = name;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class ContextMenu : Attribute {
		public ContextMenu(string name) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string name) { }
	}
}
