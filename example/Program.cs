// The program's start. It does Unity's part and no more: builds the scenes in code (Scenes.cs)
// and feeds them typed input, one command a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		// Must be set before the first load, because the engine builds each requested scene
		// through this hook at the end of a frame.
		Engine.buildScene = Scenes.Build;
		// Without an argument the menu loads; that command's frame also runs the new scene's first
		// frame, so its Awake and Start come before any typed input.
		Commands.Run("load " + (args.Length > 0 ? args[0] : "Menu"));
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Commands.Run(line);
			}
			catch (Exception e) {
				// Scripts are invoked through reflection, which wraps their exceptions, so the
				// inner message is printed when there is one and the loop carries on.
				Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
			}
		}
		// Unity writes PlayerPrefs to disk when the player quits.
		PlayerPrefs.Save();
	}
}

public static class Commands {
	/// <summary>Runs one command and at least one frame.</summary>
	public static void Run(string line) {
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0]) {
		case "click":
			Find(a[1])?.SendMessage("OnClick");
			break;
		case "send":
			// The optional fourth word is passed as an int argument; without it, null is sent.
			Find(a[1])?.SendMessage(a[2], a.Length > 3 ? int.Parse(a[3]) : null);
			break;
		case "key":
			Input.Press(Enum.Parse<KeyCode>(a[1]));
			break;
		case "swipe":
			// The touch begins at the screen centre, is held about 0.08 s of game time, and ends
			// offset by the two numbers: "swipe 200 0" ends 200 pixels to the right.
			Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = start } };
			Engine.Run(0.08f);
			Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(start.x + Number(a[1]), start.y + Number(a[2])) } };
			break;
		case "hit":
			GameObject target = Find(a[1]), other = Find(a[2]);
			if (target != null && other != null) target.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
			break;
		case "wait":
			Engine.Run(Number(a[1]));
			return;
		case "load":
			Application.LoadLevel(a[1]);
			break;
		case "show":
			Engine.Frame();
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
				// Line breaks are dropped and each pair of spaces is halved once.
				Console.WriteLine(label.name + ": " + label.text.Replace("\n", "").Replace("  ", " "));
			}
			return;
		case "look":
			Engine.Frame();
			GameObject seen = Find(a[1]);
			if (seen == null) return;
			Transform t = seen.transform;
			string children = string.Join(" ", UnityEngine.Object.FindObjectsOfType<Transform>().Where(c => c.parent == t).Select(c => c.name));
			Camera cam = seen.GetComponent<Camera>();
			Console.WriteLine(seen.name + " at " + Text(t.position.x, t.position.y, t.position.z) + (children.Length > 0 ? ", children: " + children : "")
				+ (cam != null ? ", viewport " + Text(cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height) : ""));
			return;
		default:
			Console.WriteLine("Unknown command: " + a[0]);
			return;
		}
		// Only click, send, key, swipe, hit and load reach this frame, which lets the scripts
		// react to the input or message.
		Engine.Frame();
	}

	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static string Text(params float[] numbers) {
		// Up to two decimals with trailing zeros dropped: 1.5 prints as 1.5, 2 as 2 and 0.333 as
		// 0.33.
		return "(" + string.Join(", ", numbers.Select(n => n.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
	}

	static GameObject Find(string name) {
		GameObject found = GameObject.Find(name);
		if (found == null) Console.WriteLine("No active object: " + name);
		return found;
	}
}
