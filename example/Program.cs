// The host's part: starts the game at Splash on the stand-in's loop and takes one command a line
// from standard input (see README). The first argument, if any, names the PlayerPrefs file.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		Engine.Start("Splash", args.Length > 0 ? args[0] : null);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try { Command(words); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Command(new[] { "help" }); }
		}
	}

	static void Command(string[] words) {
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0]) {
		case "wait": Engine.Run(Number(words[1])); break;
		case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); break;
		case "down": Input.SetButton(rest, true); break;
		case "up": Input.SetButton(rest, false); break;
		case "axis": Input.SetAxis(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words.Last())); break;
		case "portal": Portal(words.Length > 1 ? words[1] : "", words.Length > 2 ? string.Join(" ", words.Skip(2)) : ""); break;
		case "screen": Screen(); break;
		default: Console.WriteLine("commands: wait SECONDS, mouse X Y, down|up BUTTON, axis NAME VALUE, portal off|guest|user NAME, screen"); break;
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>The portal page: who is signed in; a sign-in reaches MainMenuScript as the page's login listener would.</summary>
	public static void Portal(string state, string user) {
		Kongregate.isConnected = state != "off";
		Kongregate.isGuest = state != "user";
		Kongregate.username = state == "user" ? user : "Guest";
		GameObject menu = GameObject.Find("MainMenuScript");
		if (state == "user" && menu != null) menu.SendMessage("OnKongregateUserSignedIn", "id|" + user + "|token");
	}

	static void Screen() {
		Console.WriteLine("level " + Engine.level + ", " + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture) + " s in");
		foreach (string drawn in Engine.drawn) Console.WriteLine("  gui " + drawn.Replace("\n", "\\n"));
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>()) {
			if (text.renderer == null || text.renderer.enabled) Console.WriteLine("  text " + text.gameObject.name + ": " + text.text.Replace("\n", "\\n"));
		}
		foreach (var named in UnityEngine.Object.FindObjectsOfType<Transform>().GroupBy(t => t.gameObject.name)) {
			Console.WriteLine("  " + named.Count() + " x " + named.Key);
		}
	}
}
