/*
 * Pins down the rules the jobs depend on: the meteor queue's odds by population, GameState's
 * warnings, win and loss, single counting of multiple hits, rabbit bounds, camera limits, music
 * track order, ducking of shared sound sources, and the timer's format. Most tests drive GameState
 * directly through AddRabbit and RemoveRabbits on a game with no rabbits spawned, so the
 * population holds exactly the values the test sets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests {
	/// <summary>
	/// Sets spawnCount to 0 before the game's first frame, so no rabbit appears and only AddRabbit
	/// and RemoveRabbits change the count.
	/// </summary>
	static GameState EmptyGame(Play play) {
		play.ToGame().spawnCount = 0;
		Engine.Step();
		return Play.Find<GameState>("GameState");
	}

	/// <summary>
	/// Draws 5000 times and returns each item index's share; for example, 3000 draws of index 0
	/// give 0.6. Callers allow 0.025 for sampling noise.
	/// </summary>
	static double[] Odds(DrawQueue queue) {
		double[] odds = new double[4];
		for (int i = 0; i < 5000; i++) odds[queue.GetNextItem()] += 1 / 5000.0;
		return odds;
	}

	[Fact]
	public void DrawQueue_OpensWithTwoStandardsAndASpeed_ThenOddsFollowThePopulationBand() {
		Play play = new Play();
		GameState state = EmptyGame(play);
		DrawQueue queue = Play.Find<DrawQueue>("Queue");
		// The first three draws are fixed regardless of the odds.
		Assert.Equal(new[] { 0, 0, 3 }, new[] { queue.GetNextItem(), queue.GetNextItem(), queue.GetNextItem() });
		// Each population band is sampled once: 100 rabbits, then 170, then 20 after removing 150.
		for (int i = 0; i < 100; i++) state.AddRabbit();
		Assert.All(Odds(queue).Zip(new[] { .60, .14, .04, .22 }), p => Assert.Equal(p.Second, p.First, 0.025));
		for (int i = 0; i < 70; i++) state.AddRabbit();
		Assert.All(Odds(queue).Zip(new[] { .53, .20, .07, .20 }), p => Assert.Equal(p.Second, p.First, 0.025));
		state.RemoveRabbits(150);
		Assert.All(Odds(queue).Zip(new[] { .46, .10, .02, .42 }), p => Assert.Equal(p.Second, p.First, 0.025));
	}

	[Fact]
	public void GameState_WarnsPast80AndBelow20PercentAtMostOnceIn10s_WinsAtZeroOrBelow_LosesAtMax() {
		Play play = new Play();
		GameState state = EmptyGame(play);
		for (int i = 0; i < 150; i++) state.AddRabbit();
		// Waiting 10.1 s clears the 10 s window, so the warning is free to sound.
		play.Wait(10.1f);
		for (int i = 0; i < 9; i++) state.AddRabbit();
		Assert.Equal(0, play.Said("plays Infestation"));
		// The 160th rabbit, 80% of the 200 at which the second part loses, sounds Infestation;
		// dropping to 159 and returning within 10 s does not repeat it.
		state.AddRabbit();
		state.RemoveRabbits(1);
		state.AddRabbit();
		Assert.Equal(1, play.Said("plays Infestation"));
		state.RemoveRabbits(100);
		play.Wait(10.1f);
		state.RemoveRabbits(19);
		Assert.Equal(0, play.Said("plays Endangered"));
		// Falling from 41 to 39 crosses 40, which is 20% of 200, and sounds Endangered.
		state.RemoveRabbits(2);
		Assert.Equal(1, play.Said("plays Endangered"));
		state.RemoveRabbits(50);
		// The count is not clamped at zero; it reaches -11 and the game still counts as won.
		Assert.Equal(-11, state.GetNumRabbits());
		Assert.True(state.GetGameWonTime() < float.PositiveInfinity);

		state = EmptyGame(play = new Play());
		for (int i = 0; i < 199; i++) state.AddRabbit();
		Engine.Step();
		Assert.Equal("Game", Engine.level);
		state.AddRabbit();
		Engine.Step();
		Assert.Equal("Loser", Engine.level);
	}

	[Fact]
	public void Asteroid_ARabbitHitByManyClusterFragmentsAtOnceIsKilledAndCountedOnce() {
		Play play = new Play();
		Spawner spawner = play.ToGame();
		Play.Huddle(spawner, 10);
		TerrainSpawnMeteor spawn = Camera.main.GetComponent<TerrainSpawnMeteor>();
		// A radius of 1000 lets every fragment's impact reach all ten rabbits, so each rabbit is
		// hit many times over.
		foreach (Asteroid fragment in spawn.ClusterAsteroid.GetComponentsInChildren<Asteroid>()) fragment.KILL_RADIUS = 1000;
		// Swapping the prefab makes the first queued meteor, a standard, drop as a cluster; 25
		// Asteroid components come from it.
		spawn.StandardAsteroid = spawn.ClusterAsteroid;
		play.Drop();
		Assert.Equal(25, Object.FindObjectsOfType<Asteroid>().Length);
		play.Wait(4);
		GameState state = Play.Find<GameState>("GameState");
		Assert.Equal(0, state.GetNumRabbits());
		// Kills and biggest kill are 10, not a multiple of 10, so repeated hits on one rabbit
		// count once.
		Assert.Equal(10, state.GetKillCount());
		Assert.Equal(10, state.GetMaxKill());
	}

	[Fact]
	public void Rabbits_TurnBackAtEachEdgeOfTheirBounds() {
		Play play = new Play();
		Spawner spawner = play.ToGame();
		spawner.spawnCount = 4;
		spawner.spawnArea = new Rect(470, 490, 20, 20);
		spawner.rabbit.GetComponent<MoveBehavior>().movementBounds = new Rect(460, 480, 40, 40);
		// 999 and 0 are starting values that any position inside the bounds replaces.
		float minX = 999, maxX = 0, minZ = 999, maxZ = 0;
		for (int i = 0; i < 1000; i++) {
			Engine.Step();
			foreach (MoveBehavior r in Object.FindObjectsOfType<MoveBehavior>()) {
				Vector3 p = r.transform.position;
				minX = System.Math.Min(minX, p.x); maxX = System.Math.Max(maxX, p.x);
				minZ = System.Math.Min(minZ, p.z); maxZ = System.Math.Max(maxZ, p.z);
			}
		}
		// The bounds span x 460 to 500 and z 480 to 520; each range requires a rabbit to come
		// within 1 unit of that edge and lets it pass the edge by at most 3 before turning back.
		Assert.InRange(minX, 457, 461);
		Assert.InRange(maxX, 499, 503);
		Assert.InRange(minZ, 477, 481);
		Assert.InRange(maxZ, 519, 523);
	}

	[Fact]
	public void Camera_TiltStaysBetween20And80Degrees_AndThePositionInsideItsBounds() {
		Play play = new Play();
		play.ToGame();
		Transform cam = Camera.main.transform;
		Input.SetButton("Fire2", true);
		Input.SetAxis("Mouse Y", -1);
		play.Wait(1);
		// One second of Mouse Y at -1 is enough to reach the 80 degree limit, and +1 to reach 20.
		Assert.Equal(80, cam.eulerAngles.x, 1);
		Input.SetAxis("Mouse Y", 1);
		play.Wait(1);
		Assert.Equal(20, cam.eulerAngles.x, 1);
		Input.SetButton("Fire2", false);
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", -1);
		play.Wait(10);
		// Ten seconds of full Horizontal with negative Vertical stop at x 1200 and z -200, the
		// limits in that direction; the height stays 290.
		Assert.Equal(new Vector3(1200, 290, -200), cam.position);
	}

	[Fact]
	public void Music_AStoppedTrackGivesWayToTheNextAtOnce_AndTheLastWrapsToTheFirst() {
		Play play = new Play();
		Engine.Step();
		AudioSource music = Play.Find<AudioSource>("Background Music");
		music.Stop();
		Engine.Step();
		// A stopped source starts the next track on the very next step at the 0.80 music volume,
		// with no Fade In object.
		Assert.Equal("sound: Background Music plays Track 2 at 0.80", play.printed.Last());
		music.Stop();
		Engine.Step();
		// After Track 2 the order wraps back to Track 1.
		Assert.Equal("sound: Background Music plays Track 1 at 0.80", play.printed.Last());
		Assert.Null(GameObject.Find("Background Music Fade In"));
	}

	[Fact]
	public void AudioLibrary_ImportantClipsDuckTheSharedSourcesForTheirLength_ABusySourceSkipsAClip() {
		Play play = new Play();
		EmptyGame(play);
		AudioLibrary library = Play.Find<AudioLibrary>("AudioController");
		library.PlaySound(AudioLibrary.SoundTypes.RabbitDeath);
		library.PlaySound(AudioLibrary.SoundTypes.RabbitDeath);
		// The second RabbitDeath is skipped while the first is still playing on its source.
		Assert.Equal(1, play.Said("plays Rabbit Death"));
		library.PlaySound(AudioLibrary.SoundTypes.Endangered);
		AudioSource hit = Play.Find<AudioSource>("Asteroid Hit audio");
		// An important clip ducks the other shared sources to 0.1 for its length, about 3 s here,
		// then restores them to the SFX volume of 0.5.
		Assert.Equal(0.1f, hit.volume);
		play.Wait(2.9f);
		Assert.Equal(0.1f, hit.volume);
		play.Wait(0.2f);
		Assert.Equal(0.5f, hit.volume);
		library.PlaySound(AudioLibrary.SoundTypes.Endangered);
		library.PlaySound(AudioLibrary.SoundTypes.Infestation);
		play.Wait(3.1f);
		// Overlapping important clips still end with the sources restored to 0.5.
		Assert.Equal(0.5f, hit.volume);
		library.PlaySound(AudioLibrary.SoundTypes.Endangered);
		library.SetVolume(0.3f);
		play.Wait(3.1f);
		// The volume is restored to the value set during the duck, 0.3, not the one in force when
		// it began.
		Assert.Equal(0.3f, hit.volume);
	}

	[Fact]
	public void Timer_ShowsMinutesPastTen_OnTheHudAndTheWinScreen() {
		Play play = new Play();
		Play.Huddle(play.ToGame(), 1);
		play.Wait(605.1f);
		// 605 s shows as 10:05, with minutes counting past 9 and no hour part.
		Assert.Equal("label (738, 2, 60, 23) 10:05", Engine.drawn[4]);
		play.Drop();
		play.Wait(5);
		// The drop and fall take about 2 s here, so the win is timed at 607 s and shown as 10:07.
		Assert.Equal("10:07", Play.Find<TextMesh>("Time").text);
	}
}
