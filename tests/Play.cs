using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player at the example's scenes on the stand-in's loop: pointer, buttons and what was printed.</summary>
public class Play {
	public readonly List<string> printed = new List<string>();

	public Play(string prefsFile = null) {
		Scenes.Register();
		Engine.Print = printed.Add;
		Engine.Start("Splash", prefsFile);
	}

	public void Wait(float seconds) { Engine.Run(seconds); }

	public void Point(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Engine.Step();
	}

	/// <summary>Fire1 goes down over the point for one frame, then up.</summary>
	public void Click(float x, float y) {
		Point(x, y);
		Input.SetButton("Fire1", true);
		Engine.Step();
		Input.SetButton("Fire1", false);
	}

	/// <summary>Splash, then Play on the menu: the game scene is built and not started yet.</summary>
	public Spawner ToGame() {
		Engine.Step();
		Click(400, 352);
		return Find<Spawner>("Spawner");
	}

	/// <summary>As a designer would: n rabbits that stand still at the spot under the middle of the screen.</summary>
	public static void Huddle(Spawner spawner, int n) {
		spawner.spawnCount = n;
		spawner.spawnArea = new Rect(478, 498, 4, 4);
		spawner.rabbit.GetComponent<MoveBehavior>().moveSpeed = 0;
	}

	/// <summary>Holds Fire1 over the middle of the screen until one meteor drops.</summary>
	public void Drop() {
		Input.mousePosition = new Vector3(400, 300, 0);
		Input.SetButton("Fire1", true);
		while (Object.FindObjectsOfType<Asteroid>().Length == 0) Engine.Step();
		Input.SetButton("Fire1", false);
	}

	public int Said(string part) { return printed.Count(line => line.Contains(part)); }

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name); }
}
