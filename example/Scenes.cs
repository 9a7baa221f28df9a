// The scenes, built in code in place of the engine's scene files: each level's objects with the
// game's own components, wired as their fields and Find calls expect. Art and sound are blank
// placeholders (textures with a size, silent clips with a name and a length).
using System;
using UnityEngine;

public static class Scenes {
	public static void Register() {
		Engine.Register("Splash", Splash);
		Engine.Register("Menu", Menu);
		Engine.Register("Game", Game);
		Engine.Register("Winner", Winner);
		Engine.Register("Loser", Loser);
	}

	static void Splash() {
		new GameObject("SplashScreen", typeof(SplashScreenScript));
		new GameObject("MusicManager", typeof(MusicManager)).GetComponent<MusicManager>().musicTracks =
			new[] { new AudioClip("Track 1", 60), new AudioClip("Track 2", 60) };
	}

	static void Menu() {
		AudioController();
		Camera(Vector3.zero, Quaternion.identity);
		Item("Play", new Vector3(0, 1, 10), typeof(ChangeSceneScript)).GetComponent<ChangeSceneScript>().nextScene = "Game";
		Item("Exit", new Vector3(0, -1, 10), typeof(ExitGame));
		Item("Portal", new Vector3(4, -2.5f, 10), typeof(KongregateLoginScript));
		new GameObject("MainMenuScript", typeof(MainMenuScript), typeof(MainMenuGUIScript))
			.GetComponent<MainMenuGUIScript>().optionsButtonTexture = new Texture("Options", 64, 64);
		new GameObject("Spaceship", typeof(SpaceshipOrbitScript)).transform.position = new Vector3(-4, 2, 10);
	}

	static void Game() {
		new GameObject("GameState", typeof(GameState));
		AudioController();
		GameObject terrain = new GameObject("Terrain", typeof(Terrain));
		terrain.tag = "Terrain";

		GameObject hud = new GameObject("HUD");
		GameObject queue = new GameObject("Queue");
		queue.transform.parent = hud.transform;
		DrawQueue draw = queue.AddComponent<DrawQueue>();
		draw.standardAst = new Texture("Standard", 64, 64);
		draw.bigAst = new Texture("Big", 64, 64);
		draw.clusterAst = new Texture("Cluster", 64, 64);
		draw.speedAst = new Texture("Speed", 64, 64);
		HUDScript hudScript = hud.AddComponent<HUDScript>();
		hudScript.queueBackground = new Texture("Queue Background", 64, 240);
		hudScript.statusBar = new Texture("Status Bar", 400, 24);
		hudScript.statusIndicator = new Texture("Status Indicator", 16, 32);
		hudScript.timerStyle = new GUIStyle();

		// Looks down at the middle of the field: the centre of the screen is over (480, 0, 500).
		GameObject cam = Camera(new Vector3(480, 290, 332.6f), Quaternion.Euler(60, 0, 0));
		cam.AddComponent<CameraControl>();
		TerrainSpawnMeteor spawn = cam.AddComponent<TerrainSpawnMeteor>();
		spawn.MainCamera = cam.GetComponent<Camera>();
		spawn.AmmoQueue = queue;
		spawn.AsteroidSpawnHeight = 300;
		spawn.StandardAsteroid = Meteor("Standard Asteroid", 4, 40, -100);
		spawn.BigAsteroid = Meteor("Big Asteroid", 8, 80, -100);
		spawn.SpeedAsteroid = Meteor("Speed Asteroid", 3, 30, -250);
		spawn.ClusterAsteroid = Engine.Prefab("Cluster Asteroid", typeof(TimedDeath));
		for (int i = 1; i <= 25; i++) {
			GameObject fragment = Meteor("Cluster Fragment", 1.5f, 15, -100);
			fragment.GetComponent<Asteroid>().clusterNumber = i;
			fragment.transform.parent = spawn.ClusterAsteroid.transform;
		}

		GameObject rabbit = Engine.Prefab("Rabbit", typeof(MoveBehavior), typeof(Rigidbody), typeof(Collider));
		rabbit.tag = "Rabbit";
		rabbit.GetComponent<Collider>().radius = 4;
		rabbit.GetComponent<MoveBehavior>().rabbit = rabbit;
		Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
		spawner.rabbit = rabbit;
		spawner.spawnHeight = 4;
	}

	static void Winner() {
		EndScreen(typeof(WinnerCameraScript));
	}

	static void Loser() {
		EndScreen(typeof(LoserCameraScript)).FailText = Text("Fail", new Vector3(0, -1.5f, 10));
	}

	static dynamic EndScreen(Type script) {
		AudioController();
		dynamic end = Camera(Vector3.zero, Quaternion.identity).AddComponent(script);
		end.ScoreText = Text("Time", new Vector3(0, 2, 10));
		end.KillsText = Text("Kills", new Vector3(0, 1, 10));
		end.BigKillsText = Text("Biggest Kill", new Vector3(0, 0, 10));
		Item("Menu", new Vector3(0, -3, 10), typeof(ChangeSceneScript));
		return end;
	}

	static GameObject Camera(Vector3 position, Quaternion rotation) {
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = position;
		cam.transform.rotation = rotation;
		return cam;
	}

	static TextMesh Text(string name, Vector3 position) {
		GameObject text = new GameObject(name, typeof(TextMesh), typeof(Renderer));
		text.transform.position = position;
		return text.GetComponent<TextMesh>();
	}

	// A 3D menu item: a collider under the pointer, a renderer to colour and its label.
	static GameObject Item(string label, Vector3 position, Type script) {
		TextMesh text = Text(label, position);
		text.text = label;
		text.gameObject.AddComponent<Collider>().radius = 0.8f;
		text.gameObject.AddComponent(script);
		return text.gameObject;
	}

	static void AudioController() {
		GameObject controller = new GameObject("AudioController", typeof(AudioSource));
		AudioLibrary library = controller.AddComponent<AudioLibrary>();
		library.RabbitDeath = Clips("Rabbit Death", 0.5f, 2);
		library.AsteroidHit = Clips("Asteroid Hit", 1.5f, 2);
		library.AsteroidFall = Clips("Asteroid Fall", 2.5f, 1);
		library.Endangered = Clips("Endangered", 3, 1);
		library.Encouragement = Clips("Encouragement", 3, 1);
		library.WarningSound = Clips("Infestation", 3, 1);
		library.Loser = Clips("Loser", 4, 1);
		library.MenuSound = Clips("Menu Click", 0.3f, 1);
		library.QueueSound = Clips("Queue Swap", 0.3f, 1);
		library.RabbitSpawn = Clips("Rabbit Spawn", 0.5f, 2);
		library.Winner = Clips("Winner", 4, 1);
	}

	static AudioClip[] Clips(string name, float length, int count) {
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(name + " " + (i + 1), length);
		return clips;
	}

	// A meteor prefab with its chunks, smoke and "+N" text.
	static GameObject Meteor(string name, float size, float killRadius, float speed) {
		GameObject meteor = Engine.Prefab(name, typeof(Rigidbody), typeof(Collider), typeof(Asteroid));
		meteor.GetComponent<Collider>().radius = size;
		Asteroid asteroid = meteor.GetComponent<Asteroid>();
		asteroid.KILL_RADIUS = killRadius;
		asteroid.INITIAL_DOWNWARD_VELOCITY = speed;
		asteroid.explosionHeight = size + 2;
		asteroid.chunks = Engine.Prefab("Chunks", typeof(ChunkScript), typeof(TimedDeath));
		for (int i = 0; i < 4; i++) {
			GameObject chunk = Engine.Prefab("Chunk", typeof(Rigidbody), typeof(Collider));
			chunk.GetComponent<Rigidbody>().mass = 10;
			chunk.transform.parent = asteroid.chunks.transform;
		}
		GameObject smoke = Engine.Prefab("Smoke", typeof(ParticleEmitter), typeof(TimedDeath));
		smoke.GetComponent<TimedDeath>().lifeTime = 2;
		asteroid.particle = smoke.GetComponent<ParticleEmitter>();
		asteroid.explosionText = Engine.Prefab("Explosion Text", typeof(TextMesh), typeof(Renderer), typeof(ExplosionText));
		return meteor;
	}
}
