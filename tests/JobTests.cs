using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each job of shared/JOBS.md, played on the example's scenes, and the rules they rest on.</summary>
public class JobTests
{
	/// <summary>
	/// Collects every line written through Engine.Print, such as "play CLIP VOLUME" and Debug.Log
	/// output, for this test only.
	/// </summary>
	readonly StringWriter heard = new StringWriter();

	public JobTests()
	{
		// Clears objects, routines, contacts and axes, and reseeds Random with 1, so random
		// placements repeat from run to run.
		Engine.Reset();
		// Engine.Reset does not touch these statics, so they are cleared here; a holder left by an
		// earlier test would otherwise still be set.
		AudioManager.themeHolder = null;
		ScoreManager.scoreHolder = null;
		// Redirected before any scene is built, so every line printed from here on lands in heard.
		System.Console.SetOut(heard);
		Game.Register();
	}

	/// <summary>
	/// Game.Play returns false for a line it can't parse; the assert makes a mistyped script fail
	/// the test instead of being silently skipped.
	/// </summary>
	static void Play(string line) => Assert.True(Game.Play(line));

	static string Scene => SceneManager.GetActiveScene().name;

	static T[] All<T>() => Object.FindObjectsOfType<T>();

	/// <summary>
	/// Matches on name or tag: menu labels are named by their text, while the InGame score labels
	/// are both named "0" and can only be told apart by tag.
	/// </summary>
	static Text Label(string name) => All<Text>().First(t => t.name == name || t.tag == name);

	static PlayerControl Car(string tag) => All<PlayerControl>().First(c => c.tag == tag);

	/// <summary>
	/// Counts the lines that contain the text, not the occurrences, so a clip printed twice on one
	/// line would count once.
	/// </summary>
	int Heard(string line) => heard.ToString().Split('\n').Count(l => l.Contains(line));

	// INTROa runs a frame, so that its AudioManager and ScoreManager keep themselves, then the scene is loaded.
	static void Open(string scene)
	{
		Engine.Load("INTROa");
		// 0.02 s is 1.2 frames at 60 a second, which rounds to exactly one frame.
		Play("0.02");
		Engine.Load(scene);
		Play("0.02");
	}

	[Fact]
	public void SplashScreensFadeWaitAndGoOn()
	{
		Engine.Load("INTROa");
		// 3.9 s is 234 frames and the splash is still showing; the next 0.3 s (4.2 s in all) must
		// bring INTROb.
		Play("3.9");
		Assert.Equal("INTROa", Scene);
		Play("0.3");
		Assert.Equal("INTROb", Scene);
		Play("4.1");
		Assert.Equal("MAINMENU", Scene);
		// Loaded directly, so the tutorial's own timing is tested without going through the menu.
		Engine.Load("TUTORIAL");
		Play("4.1");
		Assert.Equal("InGame", Scene);
	}

	[Fact]
	public void MenuStickMovesTheHighlightWithWrapAndOneStepEachFifthOfASecond()
	{
		Open("MAINMENU");
		// One frame of the stick held down moves the highlight from START to CREDITS and plays one
		// menuMove.
		Play("0.02 Vertical_P1=-1");
		Assert.Equal(Color.yellow, Label("CREDITS").color);
		Assert.Equal(Color.grey, Label("START").color);
		Assert.Equal(1, Heard("play menuMove"));
		// A 0.3 s rest, longer than the fifth-of-a-second step, so the next push counts as a new
		// step.
		Play("0.3");
		Play("0.02 Vertical_P1=-1");
		Play("0.3");
		Play("0.02 Vertical_P1=-1");
		// Three single steps down, START to CREDITS to QUIT, wrap round to START.
		Assert.Equal(Color.yellow, Label("START").color);
		Play("0.3");
		// Holding up for 0.3 s gives two steps, one at once and one about 0.2 s later: START wraps
		// to QUIT, then moves to CREDITS.
		Play("0.3 Vertical_P1=1");
		Assert.Equal(Color.yellow, Label("CREDITS").color);
		Assert.Equal(Color.grey, Label("QUIT").color);
		Assert.Equal(Color.grey, Label("START").color);
	}

	[Theory]
	[InlineData("0", "TUTORIAL", false)]
	[InlineData("-1", "INTROa", false)]
	[InlineData("1", "MAINMENU", true)]
	public void MenuChoiceLoadsItsSceneOrQuits(string stick, string scene, bool quit)
	{
		Open("MAINMENU");
		// Stick 0 leaves START highlighted, -1 moves to CREDITS, and 1 wraps up to QUIT.
		Play("0.02 Vertical_P1=" + stick);
		Play("0.3");
		Play("0.1 Submit_P1=1");
		// Allows 1.1 s after the submit press for the chosen scene to load, or for
		// Application.Quit to be called.
		Play("1.1");
		Assert.Equal(scene, Scene);
		Assert.Equal(quit, Engine.QuitCalled);
		Assert.Equal(1, Heard("play menuSelect"));
	}

	[Fact]
	public void MenuVoiceLinePlaysAfterAnInstant()
	{
		Open("MAINMENU");
		// After this 0.5 s plus Open's frame the voice line hasn't played yet; by 0.1 s later it
		// has.
		Play("0.5");
		Assert.Equal(0, Heard("play vo_TasteMetal"));
		Play("0.1");
		Assert.Equal(1, Heard("play vo_TasteMetal"));
	}

	[Fact]
	public void EffectsTakeTheFirstFreeOfThreeSourcesAndAFourthIsDropped()
	{
		Open("MATCHOVER");
		var audio = AudioManager.themeHolder;
		// Three effect sources are free, so four calls in the same instant play three times and
		// the fourth is dropped.
		for (int i = 0; i < 4; i++) audio.PlaySingle(audio.collision, 0.3f);
		Assert.Equal(3, Heard("play collision"));
		Assert.True(audio.efxSource3.isPlaying);
		// Each placeholder clip lasts 22050 / 44100 = 0.5 s, so after 0.6 s every source is free
		// again and the next effect takes efxSource1.
		Play("0.6");
		audio.PlaySingle(audio.explosion, 0.3f);
		Assert.Same(audio.explosion, audio.efxSource1.clip);
	}

	[Fact]
	public void EachCarsEngineLoopRestartsOnlyWhenItsClipChanges()
	{
		Open("MATCHOVER");
		var audio = AudioManager.themeHolder;
		audio.PlayIdle1();
		// Calling it again with the same clip must not restart it; the idle count is still 1.
		audio.PlayIdle1();
		Assert.Equal(1, Heard("play idle"));
		audio.PlayIdle2();
		audio.PlayDrive1();
		audio.PlayIdle1();
		// Three plays of idle: Idle1, then Idle2 on the other car, then Idle1 again after Drive1
		// changed car 1's clip.
		Assert.Equal(3, Heard("play idle"));
		Assert.Equal(1, Heard("play driving"));
		Assert.Same(audio.idle, audio.car1Source.clip);
	}

	[Fact]
	public void EveryCuePlaysItsClipAtItsVolume()
	{
		Open("MATCHOVER");
		var a = AudioManager.themeHolder;
		var cues = new (System.Action, AudioClip, float)[]
		{
			(a.PlayMenuSelect, a.menuSelect, a.vl_menuSelect), (a.PlayMenuMove, a.menuMove, a.vl_menuMove),
			(a.PlayPickupPowerUP, a.powerUpPickup, a.vl_powerUpPickup), (a.PlayCollision, a.collision, a.vl_collision),
			(a.PlayPowerUp, a.powerUpUse, a.vl_powerUpUse), (a.PlayPlayerDeath, a.playerDeath, a.vl_playerDeath),
			(a.VO_GetBrutal, a.vo_GetBrutal, a.vl_vo_GetBrutal), (a.VO_GearUp, a.vo_GearUp, a.vl_vo_GearUp),
			(a.VO_TasteOfMetal, a.vo_TasteMetal, a.vl_vo_TasteMetal),
		};
		foreach (var (cue, clip, volume) in cues)
		{
			cue();
			// Volumes are compared to two decimals; Game.Sound gives each volume field its own
			// value, 0.52, 0.54 and so on, so a cue that uses the wrong volume fails.
			Assert.Equal(1, Heard(System.FormattableString.Invariant($"play {clip.name} {volume:0.00}")));
			// 0.6 s lets the 0.5 s clip finish, so each cue finds a free effect source.
			Play("0.6");
		}
	}

	[Fact]
	public void KeepersCopiesInAReloadedSceneRemoveThemselves()
	{
		Open("INTROb");
		var audio = AudioManager.themeHolder;
		var score = ScoreManager.scoreHolder;
		// Reloading INTROa builds a second AudioManager and ScoreManager; after one frame only the
		// first ones, kept across loads, may remain.
		Engine.Load("INTROa");
		Play("0.02");
		Assert.Same(audio, All<AudioManager>().Single());
		Assert.Same(score, All<ScoreManager>().Single());
		Assert.Same(audio, AudioManager.themeHolder);
		AudioManager.themeHolder.PlayMenuMove();
		Assert.Equal(1, Heard("play menuMove"));
	}

	// Player 1's forward force over one frame of full throttle; player 1 faces -x.
	static float Push()
	{
		// F = m·Δv/Δt: the drop in velocity.x over one 1/60 s frame, times mass and 60. Gravity
		// acts only on y, so it doesn't enter.
		var body = Car("Player1").GetComponent<Rigidbody>();
		float before = body.velocity.x;
		Play("0.02 Vertical_P1=1");
		// A second frame with no input lets a force added in Update reach the next physics step,
		// and it adds no force of its own.
		Play("0.02");
		return (before - body.velocity.x) * body.mass * 60;
	}

	[Fact]
	public void MatchGearsUpEachLevelAndTheCarsDriveHarder()
	{
		Open("InGame");
		Assert.Equal(2, All<SFB_LightFlicker>().Length);
		Assert.Equal(1, Heard("play vo_GetBrutal"));
		Assert.Single(All<Pickup>());
		float level1 = Push();
		// 10.2 s is past two level-ups at levelUpTime 5, so two GearUp lines, three pickups, and a
		// push 20 stronger than at level 1.
		Play("10.2");
		Assert.Equal(2, Heard("play vo_GearUp"));
		Assert.Equal(3, All<Pickup>().Length);
		Assert.Equal(20, Push() - level1, 2);
	}

	[Fact]
	public void LevelsStopAfterLevelEight()
	{
		Open("InGame");
		// 50 s would cover ten periods of 5 s, but only seven gear-ups happen (levels 2 to 8);
		// moveForce ends at 10 + 7·10 = 90.
		Play("50");
		Assert.Equal(7, Heard("play vo_GearUp"));
		Assert.Equal(8, All<Pickup>().Length);
		Assert.Equal(90, All<GameManager>().Single().moveForce);
	}

	[Fact]
	public void PointsShowWithAFireAndFivePointsEndTheMatch()
	{
		Open("InGame");
		var game = All<GameManager>().Single();
		// Called directly, without playing a fall, to test scoring on its own.
		game.addScore("P2");
		Assert.Equal("1", Label("P2Score").text);
		Assert.Equal(1, ScoreManager.scoreHolder.p2Score);
		Assert.Equal(23, All<SFB_LightFlicker>()[2].transform.position.x);
		for (int i = 0; i < 3; i++) game.addScore("P2");
		// Four points in all: the match goes on.
		Play("0.02");
		Assert.Equal("InGame", Scene);
		game.addScore("P2");
		// The fifth point switches to MATCHOVER once the frame ends.
		Play("0.02");
		Assert.Equal("MATCHOVER", Scene);
	}

	[Theory]
	[InlineData(3, 1, "<< WINNER")]
	[InlineData(1, 3, "WINNER >>")]
	[InlineData(2, 2, "= TIE =")]
	public void MatchOverShowsTheScoresAndTheWinner(int p1, int p2, string winner)
	{
		Open("INTROb");
		// Set before MATCHOVER is built, so GameOver reads these values when the scene loads.
		ScoreManager.scoreHolder.p1Score = p1;
		ScoreManager.scoreHolder.p2Score = p2;
		Engine.Load("MATCHOVER");
		Play("0.02");
		Assert.Equal(p1.ToString(), Label("P1").text);
		Assert.Equal(p2.ToString(), Label("P2").text);
		Assert.Equal(winner, Label("Winner").text);
		// The match-over screen's menu responds to the stick like the main menu.
		Play("0.02 Vertical_P1=-1");
		Assert.Equal(Color.yellow, Label("CREDITS").color);
	}

	[Fact]
	public void ScoresAreKeptForP1AndP2OnlyAndResetWhenAMatchStarts()
	{
		Open("INTROb");
		var score = ScoreManager.scoreHolder;
		score.addScore("P1");
		// Only the exact keys "P1" and "P2" count: "P3" and the lowercase "p2" change nothing.
		score.addScore("P3");
		score.addScore("p2");
		Assert.Equal((1, 0), (score.getP1Score(), score.getP2Score()));
		// Loading InGame starts a match, which must zero the kept scores.
		Engine.Load("InGame");
		Play("0.02");
		Assert.Equal((0, 0), (score.p1Score, score.p2Score));
	}

	[Fact]
	public void CarsDriveAndTurnOnTheirOwnAxesAndTurnHeavyOffTheArena()
	{
		Open("InGame");
		var p1 = Car("Player1").transform;
		var p2 = Car("Player2").transform;
		// 30 frames: player 1 drives forward from x 19 toward -x, while player 2 only steers and
		// must not move.
		Play("0.5 Vertical_P1=1 Horizontal_P2=1");
		Assert.InRange(p1.position.x, 10, 17);
		Assert.Equal(-1, p1.forward.x, 3);
		Assert.Equal(-19, p2.position.x, 3);
		Assert.True(p2.forward.z < -0.1f);
		Assert.Same(AudioManager.themeHolder.driving, AudioManager.themeHolder.car1Source.clip);
		Assert.Same(AudioManager.themeHolder.idle, AudioManager.themeHolder.car2Source.clip);
		var body = p1.GetComponent<Rigidbody>();
		// Mass is 100 in the air at y 8 and beyond the floor's edge at |x| 25 (x ±30), and 0.8 on
		// the floor.
		foreach (var (x, y, mass) in new[] { (0f, 8f, 100f), (0f, 0f, 0.8f), (30f, 0f, 100f), (-30f, 0f, 100f) })
		{
			p1.position = new Vector3(x, y, 0);
			Play("0.02");
			Assert.Equal(mass, body.mass);
		}
	}

	[Fact]
	public void BoostPushesByTheThrottleOncePerCooldown()
	{
		Open("InGame");
		var body = Car("Player1").GetComponent<Rigidbody>();
		Play("2.2 Vertical_P1=0.1 Fire1_P1=1");
		// 2.5 a second of throttle for 131 frames, and two boosts of 0.42 each: at once and after two seconds.
		Assert.InRange(-body.velocity.x, 6.1f, 6.5f);
	}

	[Fact]
	public void ACarTakesThePickupAndDropsOneRisingSpikeAhead()
	{
		Open("InGame");
		var pickup = All<Pickup>().Single().transform;
		// The pickup appears at height 0.5, and after 0.75 s it must have turned so that it faces
		// +x.
		Assert.Equal(0.5f, pickup.position.y);
		Play("0.75");
		Assert.Equal(1, pickup.forward.x, 1);
		var car = Car("Player1");
		Play("1.2 Vertical_P1=1");
		Assert.Empty(All<Pickup>());
		Assert.True(car.hasSpike);
		Assert.Equal(1, Heard("play powerUpPickup"));
		float x = car.transform.position.x;
		// The spike must appear 5 to 7 units ahead of the car in -x, and 4 to 5 units below the
		// floor.
		Play("0.02 Fire2_P1=1");
		var spike = All<Spike>().Single().transform;
		Assert.InRange(spike.position.x, x - 7, x - 5);
		Assert.InRange(spike.position.y, -5, -4);
		// Holding Fire2 for a further 0.6 s drops no second spike, and by then the first has risen
		// to y 0.
		Play("0.6 Fire2_P1=1");
		Assert.Single(All<Spike>());
		Assert.Equal(0, spike.position.y, 3);
		Assert.Equal(1, Heard("play powerUpUse"));
	}

	[Fact]
	public void AFallenCarLeavesEffectsAndIsBackAtItsStartWithOnePoint()
	{
		Open("InGame");
		var car = Car("Player1").transform;
		// Reversing for 0.8 s from x 19 carries player 1 past the floor's edge at x 25; it then
		// falls.
		Play("0.8 Vertical_P1=-1");
		Play("1.1");
		Assert.True(car.position.x > 150);
		Assert.Single(All<Death>());
		Assert.Single(All<KillScript>());
		Assert.Equal(1, Heard("play playerDeath"));
		// The death effects and sound come at once, but the point isn't counted yet.
		Assert.Equal(0, ScoreManager.scoreHolder.p1Score);
		Play("0.5");
		// 0.5 s later the car is back at its start, facing -x and at rest.
		Assert.Equal(new Vector3(19, 0, 0), car.position);
		Assert.Equal(-1, car.forward.x, 3);
		Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
		Play("1");
		// A further second on, the point is counted and shown on the P1Score label, and the death
		// sound hasn't played again.
		Assert.Equal(1, ScoreManager.scoreHolder.p1Score);
		Assert.Equal("1", Label("P1Score").text);
		Assert.Equal(1, Heard("play playerDeath"));
	}

	[Fact]
	public void CarsCrashingPlayTheCollisionSoundOnce()
	{
		Open("InGame");
		Play("1.5 Vertical_P1=1 Vertical_P2=1");
		// The cars drive at each other from x ±19. The collision sound must play once, as the stub
		// reports an overlap only on the frame it begins.
		Assert.Equal(1, Heard("play collision"));
	}

	[Fact]
	public void TextCueIsHiddenThenFadesInHoldsFadesOutAndShakes()
	{
		Open("InGame");
		// A cue that hasn't been triggered stays fully transparent.
		Assert.Equal(0, Label("GearUp_Text").color.a);
		var cue = Label("GetBrutal_Text");
		Play("0.5");
		Assert.InRange(cue.color.a, 0.3f, 0.7f);
		Assert.NotEqual(Vector3.zero, cue.transform.position);
		Play("1");
		Assert.True(cue.color.a >= 1);
		Play("1.6");
		Assert.True(cue.color.a <= 0);
		Play("12.5");
		// Once the shake is over, the text is back at its starting position, the origin.
		Assert.Equal(Vector3.zero, cue.transform.position);
	}

	[Fact]
	public void EffectsGoAwayAfterTheirTime()
	{
		Open("InGame");
		var game = All<GameManager>().Single();
		Object.Instantiate(game.death, Vector3.zero, Quaternion.identity);
		Object.Instantiate(game.death2, Vector3.zero, Quaternion.identity);
		// Death must still be there at 1.45 s and gone by 1.6 s; KillScript is still there at 3.95
		// s (1.45 + 0.15 + 2.35) and gone by 4.1 s.
		Play("1.45");
		Assert.Single(All<Death>());
		Play("0.15");
		Assert.Empty(All<Death>());
		Play("2.35");
		Assert.Single(All<KillScript>());
		Play("0.15");
		Assert.Empty(All<KillScript>());
	}

	[Fact]
	public void LightsFadeOutChangeColourAndFlicker()
	{
		Open("InGame");
		var game = All<GameManager>().Single();
		// Changed on the template before Instantiate, so the copy starts with intensity 0.3.
		game.death.GetComponent<Light>().intensity = 0.3f;
		var light = Object.Instantiate(game.death, Vector3.zero, Quaternion.identity).GetComponent<Light>();
		var colours = game.death.GetComponent<SFB_LightColorChange>().colors;
		var fire = All<SFB_LightFlicker>()[0].GetComponent<Light>();
		var seen = new System.Collections.Generic.HashSet<(Color, float)>();
		// 54 frames, 1.08 s. Throughout, the death light stays among its three colours and the
		// engine fire flickers between 0.9 and 1.1.
		for (int i = 0; i < 54; i++)
		{
			Play("0.02");
			Assert.Contains(light.color, colours);
			Assert.InRange(fire.intensity, 0.9f, 1.1f);
			seen.Add((light.color, fire.intensity));
		}
		Assert.True(seen.Select(s => s.Item1).Distinct().Count() > 1);
		Assert.True(seen.Select(s => s.Item2).Distinct().Count() > 1);
		// The intensity holds at 0.3 for the first 1.08 s, is down to 0.1–0.2 by 1.33 s, and the
		// light is gone by 1.53 s.
		Assert.Equal(0.3f, light.intensity);
		Play("0.25");
		Assert.InRange(light.intensity, 0.1f, 0.2f);
		Play("0.2");
		Assert.Empty(All<SFB_LightAutoOff>());
	}

	[Fact]
	public void EffectsMoveGrowAndTurnOverTime()
	{
		Open("InGame");
		var game = All<GameManager>().Single();
		var world = Object.Instantiate(game.death2, new Vector3(0, 10, 0), Quaternion.identity).transform;
		// Changed only after the first copy was made, so that copy keeps the template's earlier
		// settings.
		game.death2.GetComponent<SFB_MoveOverTime>().local = true;
		game.death2.GetComponent<SFB_ParticleTrailRotation>().local = false;
		var local = Object.Instantiate(game.death2, new Vector3(0, 10, 0), Quaternion.identity).transform;
		Play("0.1");
		// After 0.1 s the effect hasn't moved yet, since SFB_MoveOverTime's delay is 0.2 s.
		Assert.Equal(10, world.position.y);
		Play("1.1");
		foreach (var effect in new[] { world, local })
		{
			// The ranges fit the values set in Game.InGame: 2 units a second after the 0.2 s delay
			// gives y 12; growth of 1 a second for 1.2 s gives a scale of 2.2; and 90 degrees a
			// second for 1.2 s gives forward.x = sin 108° ≈ 0.95.
			Assert.InRange(effect.position.y, 11.8f, 12.1f);
			Assert.InRange(effect.localScale.x, 2.1f, 2.3f);
			Assert.InRange(effect.forward.x, 0.9f, 1);
		}
	}
}
