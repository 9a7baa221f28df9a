/*
 * Plays each job end to end through the example's scenes, with a fresh Play per test, then checks
 * what the game left behind: printed lines, Engine.drawn, Engine.level, scene objects and saved
 * prefs. Each test drives the loop by single steps, timed waits, pointer positions and buttons.
 * Screen points recur: (400, 352) is the menu's Play item, and the screen centre (400, 300) lands
 * on the ground near (480, 500). Engine and Input are static, so the tests rely on Play's assembly
 * attribute to run them one at a time.
 */
using Math = System.Math;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, played through the example's scenes.</summary>
public class JobTests {
	[Fact]
	public void Splash_ZeroesTheStatsOfASignedInUser_MovesOnToMenu_AppliesTheSavedMusicVolume() {
		// A temporary prefs file holding one saved setting, Music Volume=0.3, which the test
		// expects back as the music volume after the splash.
		string prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, "Music Volume=0.3\n");
		Play play = new Play(prefs);
		// Signing in before the first step lets the single Engine.Step both run the splash for
		// user ann and move on to Menu.
		Program.Portal("user", "ann");
		Engine.Step();
		// Six stat lines ending in " = 0" are expected, one for each stat the splash zeroes.
		Assert.Equal(6, play.printed.Count(line => line.StartsWith("stat: ") && line.EndsWith(" = 0")));
		Assert.Equal("Menu", Engine.level);
		Assert.Equal(0.3f, MusicManager.GetVolume());
		Assert.Equal(0.3f, Play.Find<AudioSource>("Background Music").volume);
	}

	[Fact]
	public void Music_PlaysOnAcrossScenes_CrossFadingIntoTheNextTrack() {
		Play play = new Play();
		Engine.Step();
		Assert.Equal("Menu", Engine.level);
		// About 61 s into the first track, a cross-fade is expected to be under way: a separate
		// Fade In source started Track 2 at volume 0.00 and is partway up.
		play.Wait(61);
		Assert.Equal(1, play.Said("sound: Background Music Fade In plays Track 2 at 0.00"));
		Assert.InRange(Play.Find<AudioSource>("Background Music Fade In").volume, 0.1f, 0.7f);
		// One more second ends the fade: the Fade In object is gone and the main source plays
		// Track 2 at 0.8.
		play.Wait(1);
		Assert.Null(GameObject.Find("Background Music Fade In"));
		AudioSource music = Play.Find<AudioSource>("Background Music");
		Assert.Equal("Track 2", music.clip.name);
		Assert.Equal(0.8f, music.volume);
		MusicManager.SetVolume(0.4f);
		Assert.Equal(0.4f, MusicManager.GetVolume());
		Assert.Equal(0.4f, music.volume);
		// A second MusicManager is created and stepped; the 0.4 set earlier must survive it rather
		// than being reset.
		new GameObject("MusicManager", typeof(MusicManager));
		Engine.Step();
		Assert.Equal(0.4f, MusicManager.GetVolume());
	}

	[Fact]
	public void MenuItems_TurnYellowUnderThePointer_AndLoadTheirSceneOrQuit() {
		Play play = new Play();
		Engine.Step();
		Renderer item = Play.Find<Renderer>("Play");
		// (100, 100) leaves the Play item cyan and (400, 352) turns it yellow; (400, 248) is the
		// item that quits.
		play.Point(100, 100);
		Assert.Equal(Color.cyan, item.material.color);
		play.Point(400, 352);
		Assert.Equal(Color.yellow, item.material.color);
		play.Point(100, 100);
		Assert.Equal(Color.cyan, item.material.color);
		play.Click(400, 248);
		Assert.True(Engine.quit);
		play.Click(400, 352);
		Assert.Equal("Game", Engine.level);
	}

	[Fact]
	public void Options_SlidersChangeAndSaveTheVolumes_ResetPutsThemBack() {
		Play play = new Play();
		Engine.Step();
		play.Click(26, 26);
		Assert.Contains("box (10, 458, 200, 100) Options", Engine.drawn);
		// Clicking along a slider sets its value from the click position: (92, 112) gives music
		// 0.25 and (168, 84) gives SFX 0.75, each saved to PlayerPrefs at once.
		play.Click(92, 112);
		Assert.Equal(0.25f, MusicManager.GetVolume(), 3);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("Music Volume", 0), 3);
		play.Click(168, 84);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("SFX Volume", 0), 3);
		// Changing the SFX volume plays a sample through the shared spawn source at the new level,
		// 0.75.
		Assert.Equal(1, play.Said("sound: Spawn audio plays Rabbit Spawn 1 at 0.75"));
		// (110, 56) is the reset: music goes back to 0.8 and SFX to 0.5.
		play.Click(110, 56);
		Assert.Equal(0.8f, MusicManager.GetVolume());
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SFX Volume", 0));
		// Clicking (26, 26) again closes the box; Engine.drawn holds only the latest frame, so the
		// box is no longer listed.
		play.Click(26, 26);
		Assert.DoesNotContain("box (10, 458, 200, 100) Options", Engine.drawn);
	}

	[Fact]
	public void PortalSignIn_HiddenOffThePortal_GuestOpensTheSignInBox_UserIsGreeted() {
		Play play = new Play();
		Engine.Step();
		// With nobody signed in, the portal item stays hidden and nothing mentions Kongregate.
		play.Point(0, 0);
		Assert.False(Play.Find<Renderer>("Portal").enabled);
		Assert.DoesNotContain(Engine.drawn, drawn => drawn.Contains("Kongregate"));
		Program.Portal("guest", "");
		play.Click(608, 170);
		Assert.Equal("Log in to\nKongregate", Play.Find<TextMesh>("Portal").text);
		play.Click(730, 30);
		// Said counts every printed line since this Play began, so the 2 covers every opening of
		// the sign-in box so far.
		Assert.Equal(2, play.Said("portal: the sign-in box opens"));
		Program.Portal("user", "ann");
		play.Point(0, 0);
		Assert.Equal("Logged in as\nann", Play.Find<TextMesh>("Portal").text);
		Assert.Contains("label (670, 550, 120, 40) Welcome,\nann", Engine.drawn);
		Assert.Equal(2, play.Said("stat: GamesWon = 0"));
	}

	[Fact]
	public void Rabbits_StartInTheSpawnArea_Wander_BreedAndAreEachCounted() {
		Play play = new Play();
		Spawner spawner = play.ToGame();
		Engine.Step();
		MoveBehavior[] rabbits = Object.FindObjectsOfType<MoveBehavior>();
		Assert.Equal(100, rabbits.Length);
		// spawnArea is a Rect over the ground, so the check uses x and z, not height.
		Assert.All(rabbits, r => Assert.True(spawner.spawnArea.Contains(new Vector2(r.transform.position.x, r.transform.position.z))));
		Vector3 start = rabbits[0].transform.position;
		play.Wait(15);
		Assert.True(Vector3.Distance(start, rabbits[0].transform.position) > 50);
		int live = Object.FindObjectsOfType<MoveBehavior>().Length;
		// More than the 100 spawned after 15 s means rabbits have bred; GameState's count must
		// follow every birth.
		Assert.True(live > 100);
		Assert.Equal(live, Play.Find<GameState>("GameState").GetNumRabbits());
	}

	[Fact]
	public void MeteorDrop_HoldingFire1DropsTheQueuedMeteorsAboveThePointer_OnePerClickDelay() {
		Play play = new Play();
		play.ToGame();
		play.Wait(1);
		play.Point(400, 300);
		Input.SetButton("Fire1", true);
		play.Wait(1.1f);
		// Two standards and a speed match the queue's fixed opening draw of 0, 0, 3 tested in
		// RuleTests.
		Assert.Equal(2, Play.Count("Standard Asteroid(Clone)"));
		Assert.Equal(1, Play.Count("Speed Asteroid(Clone)"));
		foreach (Asteroid meteor in Object.FindObjectsOfType<Asteroid>()) {
			Vector3 p = meteor.transform.position;
			// (480, 500) is the ground point under the screen centre, the spot Huddle packs its
			// rabbits round; y above 150 means the meteors are still high over the ground.
			Assert.True(Math.Abs(p.x - 480) < 5 && Math.Abs(p.z - 500) < 5 && p.y > 150, p.ToString());
		}
	}

	[Fact]
	public void MeteorImpact_KillsTheRabbitsWithinKillRadius_LeavesTextSmokeAndChunksThatGoAway() {
		Play play = new Play();
		Spawner spawner = play.ToGame();
		spawner.spawnArea = new Rect(400, 420, 160, 160);
		// Setting moveSpeed on the prefab before the game's first frame makes every spawned rabbit
		// stand still, so those in range at the drop are exactly those that die.
		spawner.rabbit.GetComponent<MoveBehavior>().moveSpeed = 0;
		play.Drop();
		Asteroid meteor = Object.FindObjectsOfType<Asteroid>()[0];
		Vector3 ground = meteor.transform.position;
		ground.y = 0;
		MoveBehavior[] within = Object.FindObjectsOfType<MoveBehavior>()
			.Where(r => Vector3.Distance(r.transform.position, ground) <= meteor.KILL_RADIUS + 4).ToArray();
		Assert.InRange(within.Length, 5, 60);
		play.Wait(3);
		Assert.All(within, r => Assert.True(r == null));
		Assert.Equal(100 - within.Length, Object.FindObjectsOfType<MoveBehavior>().Length);
		Assert.Equal(100 - within.Length, Play.Find<GameState>("GameState").GetNumRabbits());
		// The explosion text shows the number killed as +N.
		Assert.Equal("+" + within.Length, Play.Find<TextMesh>("Explosion Text(Clone)").text);
		Assert.Equal(5, Play.Find<ParticleEmitter>("Smoke(Clone)").emitted);
		Assert.Equal(4, Play.Count("Chunk"));
		// 3.5 s more must clear the text, the smoke and all four chunks.
		play.Wait(3.5f);
		Assert.Equal(0, Play.Count("Explosion Text(Clone)") + Play.Count("Smoke(Clone)") + Play.Count("Chunk"));
	}

	[Fact]
	public void WinAndLoss_LastRabbitKilledWinsAfterTheFade_FullPopulationLoses() {
		Play play = new Play();
		Play.Huddle(play.ToGame(), 3);
		Program.Portal("user", "ann");
		play.Drop();
		play.Wait(2.7f);
		GameState state = Play.Find<GameState>("GameState");
		Assert.Equal(0, state.GetNumRabbits());
		Assert.Equal(1, play.Said("stat: GamesWon = 1"));
		// The level is still Game 4.5 s after the drop and Winner by 4.7 s, so the fade runs
		// between the last kill and the win screen.
		play.Wait(1.8f);
		Assert.Equal("Game", Engine.level);
		play.Wait(0.2f);
		Assert.Equal("Winner", Engine.level);

		play = new Play();
		play.ToGame();
		Program.Portal("user", "ann");
		// 100 rabbits are spawned, so a cap of 99 is passed on the very first step and the game is
		// lost at once.
		Play.Find<GameState>("GameState").maxRabbits = 99;
		Engine.Step();
		Assert.Equal("Loser", Engine.level);
		Assert.Equal(1, play.Said("stat: GamesLost = 1"));
	}

	[Fact]
	public void Hud_DrawsTheQueueTimerAndPopulation_StopsTheTimerAndFadesOnTheWin() {
		Play play = new Play();
		Play.Huddle(play.ToGame(), 3);
		play.Wait(1.1f);
		// The queue icons stack upward 58 pixels apart from y 176 inside the queue background; the
		// timer label is the fifth item drawn.
		Assert.Equal(new[] {
			"texture (736, 0, 64, 240) Queue Background", "texture (744, 176, 48, 48) Standard",
			"texture (744, 118, 48, 48) Standard", "texture (744, 60, 48, 48) Speed", "label (738, 2, 60, 23) 00:01",
			"texture (200, 576, 400, 24) Status Bar", "texture (198, 544, 16, 32) Status Indicator" }, Engine.drawn);
		play.Drop();
		play.Wait(3);
		string timer = Engine.drawn[4];
		Assert.Equal("label (738, 2, 60, 23) 00:03", timer);
		// The win fade is drawn last over the whole 800 by 600 screen in black, its alpha starting
		// with "0." and so still below 1.
		Assert.StartsWith("texture (0, 0, 800, 600) Status Bar RGBA(0.00, 0.00, 0.00, 0.", Engine.drawn.Last());
		play.Wait(1);
		// A second later the label is unchanged, so the timer stopped at the win.
		Assert.Equal(timer, Engine.drawn[4]);
	}

	[Fact]
	public void Camera_AxesMoveIt_RightButtonAndMouseTurnIt_JumpPutsItBack() {
		Play play = new Play();
		play.ToGame();
		Transform cam = Camera.main.transform;
		Vector3 start = cam.position;
		Input.SetAxis("Horizontal", 1);
		play.Wait(1);
		// Full Horizontal moves the camera 200 units a second, and the height stays at 290.
		Assert.Equal(start.x + 200, cam.position.x, 1);
		Assert.Equal(290, cam.position.y);
		Input.SetAxis("Horizontal", 0);
		Input.SetButton("Fire2", true);
		Input.SetAxis("Mouse X", 1);
		play.Wait(0.2f);
		// With Fire2 held, Mouse X at 1 turns the camera 100 degrees in 0.2 s, that is 500 degrees
		// a second.
		Assert.Equal(100, cam.eulerAngles.y, 1);
		Input.SetButton("Jump", true);
		Engine.Step();
		Assert.Equal(start, cam.position);
		Assert.Equal(0, cam.eulerAngles.y, 1);
	}

	[Fact]
	public void SoundEffects_ThroughSharedSourcesAtTheSavedVolume_AndAFallOnEachMeteor() {
		string prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, "SFX Volume=0.3\n");
		Play play = new Play(prefs);
		play.ToGame();
		Engine.Step();
		// A single spawn sound is expected for the whole batch of 100 rabbits, played through one
		// shared source at the saved SFX volume of 0.30.
		Assert.Equal(1, play.Said("sound: Spawn audio plays Rabbit Spawn"));
		Assert.EndsWith(" at 0.30", play.printed.Last());
		play.Drop();
		Engine.Step();
		Assert.Equal(1, play.Said("sound: Standard Asteroid(Clone) plays Asteroid Fall 1 at 0.30"));
		AudioLibrary library = Play.Find<AudioLibrary>("AudioController");
		library.PlaySound(AudioLibrary.SoundTypes.Winner);
		Assert.Equal("sound: One shot audio plays Winner 1 at 0.30", play.printed.Last());
		// SetVolume applies to the next clip played.
		library.SetVolume(0.6f);
		library.PlaySound(AudioLibrary.SoundTypes.Loser);
		Assert.Equal("sound: One shot audio plays Loser 1 at 0.60", play.printed.Last());
	}

	[Fact]
	public void EndScreens_ShowTimeKillsAndBiggestKill_PlayTheirSound_ClearGameState_LeadBackToTheMenu() {
		Play play = new Play();
		Play.Huddle(play.ToGame(), 3);
		play.Drop();
		play.Wait(5);
		Assert.Equal("Winner", Engine.level);
		Assert.Equal(new[] { "00:03", "3", "3 bunnies" },
			new[] { "Time", "Kills", "Biggest Kill" }.Select(name => Play.Find<TextMesh>(name).text));
		Assert.Equal(1, play.Said("plays Winner 1"));
		// The end screen shows the figures, yet no GameState object remains, so the next game
		// starts without the old one.
		Assert.Null(GameObject.Find("GameState"));
		play.Click(400, 144);
		Assert.Equal("Menu", Engine.level);

		play = new Play();
		play.ToGame();
		// A cap equal to the 100 rabbits spawned is also lost, so reaching the cap is enough, not
		// only passing it.
		Play.Find<GameState>("GameState").maxRabbits = 100;
		play.Wait(0.1f);
		Assert.Equal("The bunny population got out of control!", Play.Find<TextMesh>("Fail").text);
		Assert.Equal("0", Play.Find<TextMesh>("Kills").text);
		Assert.Equal(1, play.Said("plays Loser 1"));
		Assert.Null(GameObject.Find("GameState"));
	}

	[Fact]
	public void Spaceship_Spins150DegreesASecond() {
		Play play = new Play();
		Engine.Step();
		// The ship is on the menu, which the first step after Splash loads.
		Transform ship = GameObject.Find("Spaceship").transform;
		play.Wait(1);
		Assert.Equal(150, ship.eulerAngles.y, 0);
	}
}
