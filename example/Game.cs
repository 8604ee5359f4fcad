// The host's part, which Unity would do: builds the six scenes in code from the project's own
// classes, with blank placeholders for art and sound, and plays them on the stand-in engine from
// an input script read on standard input.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	static void Main()
	{
		Register();
		Engine.Load("INTROa");
		for (string line; (line = System.Console.ReadLine()) != null;)
		{
			line = line.Trim();
			if (line == "show") System.Console.Write(Screen());
			else if (line != "" && !line.StartsWith("#") && !Play(line)) System.Console.WriteLine("can't read: " + line);
			if (Engine.QuitCalled)
			{
				System.Console.WriteLine("Application.Quit was called: the game ends");
				return;
			}
		}
		System.Console.Write(Screen());
	}

	/// <summary>Runs one line "SECONDS AXIS=VALUE ...": frames of 1/60 s with those axes held and all others at 0.</summary>
	public static bool Play(string line)
	{
		var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		var axes = new Dictionary<string, float>();
		if (!Number(words[0], out var seconds)) return false;
		foreach (var pair in words.Skip(1).Select(w => w.Split('=')))
		{
			if (pair.Length != 2 || !Number(pair[1], out var value)) return false;
			axes[pair[0]] = value;
		}
		Engine.Axes.Clear();
		foreach (var axis in axes) Engine.Axes[axis.Key] = axis.Value;
		for (int i = 0; i < System.Math.Round(seconds * 60) && !Engine.QuitCalled; i++) Engine.Frame(1 / 60f);
		return true;
	}

	static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

	/// <summary>The screen: the active scene, then each live object with its texts and lights.</summary>
	public static string Screen()
	{
		var screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
		foreach (var t in Object.FindObjectsOfType<Transform>())
		{
			screen.Append($"  {t.name} [{t.tag}] {t.position}");
			var text = t.GetComponent<Text>();
			if (text != null) screen.Append($" text \"{text.text}\" {text.color}");
			var light = t.GetComponent<Light>();
			if (light != null) screen.Append(System.FormattableString.Invariant($" light {light.intensity:0.00} {light.color}"));
			screen.AppendLine();
		}
		return screen.ToString();
	}

	public static void Register()
	{
		Engine.Register("INTROa", () =>
		{
			Level();
			Sound();
			new GameObject("ScoreManager") { tag = "ScoreManager" }.AddComponent<ScoreManager>();
		});
		Engine.Register("INTROb", () => Level());
		Engine.Register("TUTORIAL", () => Level());
		Engine.Register("MAINMENU", () =>
		{
			Menu(Level());
			new GameObject("MainMenu").AddComponent<MainMenu>();
		});
		Engine.Register("MATCHOVER", () =>
		{
			Menu(Level());
			var over = new GameObject("GameOver").AddComponent<GameOver>();
			over.p1ScoreText = Label("P1");
			over.p2ScoreText = Label("P2");
			over.winnerText = Label("Winner");
		});
		Engine.Register("InGame", InGame);
	}

	// A LevelManager, and the full-screen black overlay that it fades, with FadeIn set at load.
	static LevelManager Level()
	{
		var o = new GameObject("LevelManager");
		var level = o.AddComponent<LevelManager>();
		level.fadeOutTex = o.AddComponent<Image>();
		level.fadeOutTex.color = new Color(0, 0, 0);
		level.fadeAni = o.AddComponent<Animator>();
		level.fadeAni.SetBool("FadeIn", true);
		o.AddComponent<Fade>();
		return level;
	}

	static void Menu(LevelManager level)
	{
		level.mmPLAY = Label("START");
		level.mmCREDITS = Label("CREDITS");
		level.mmQUIT = Label("QUIT");
	}

	static Text Label(string text, string tag = "Untagged")
	{
		var label = new GameObject(text) { tag = tag }.AddComponent<Text>();
		label.text = text;
		return label;
	}

	// Six sources, the two car sources looping; every clip is a silent half second and every volume its own.
	static void Sound()
	{
		var o = new GameObject("AudioManager");
		var audio = o.AddComponent<AudioManager>();
		audio.musicSource = o.AddComponent<AudioSource>();
		audio.car1Source = o.AddComponent<AudioSource>();
		audio.car2Source = o.AddComponent<AudioSource>();
		audio.efxSource1 = o.AddComponent<AudioSource>();
		audio.efxSource2 = o.AddComponent<AudioSource>();
		audio.efxSource3 = o.AddComponent<AudioSource>();
		audio.car1Source.loop = audio.car2Source.loop = true;
		float volume = 0.5f;
		foreach (var field in typeof(AudioManager).GetFields())
			if (field.FieldType == typeof(AudioClip)) field.SetValue(audio, AudioClip.Create(field.Name, 22050, 1, 44100, false));
			else if (field.FieldType == typeof(float)) field.SetValue(audio, volume += 0.02f);
	}

	static void InGame()
	{
		var level = Level();
		level.menuActive = false;
		new GameObject("Floor").AddComponent<Floor>();
		Label("0", "P1Score");
		Label("0", "P2Score");
		Label("GEAR UP", "GearUp_Text").gameObject.AddComponent<TextScript>();
		Label("GET BRUTAL", "GetBrutal_Text").gameObject.AddComponent<TextScript>();
		var game = new GameObject("GameManager") { tag = "GameController" }.AddComponent<GameManager>();
		game.levelM = level.gameObject;
		game.moveForce = 10;
		game.turnForce = 3;
		game.boostSpeed = 20;
		game.boostCoolDown = 2;
		game.pickupCoolDown = 1;
		game.levelUpTime = 5;
		game.spikeSpeed = 10;

		game.death = Engine.Template("Death");
		game.death.AddComponent<Light>();
		game.death.AddComponent<SFB_LightAutoOff>();
		game.death.AddComponent<SFB_LightColorChange>().colors = new[] { new Color(1, 0, 0), new Color(1, 0.5f, 0), new Color(1, 1, 0) };
		game.death.AddComponent<Death>();

		game.death2 = Engine.Template("Death2");
		game.death2.AddComponent<SFB_MoveOverTime>().travelDirection = new Vector3(0, 2, 0);
		game.death2.GetComponent<SFB_MoveOverTime>().delay = 0.2f;
		game.death2.AddComponent<SFB_ParticleGrowOverTime>().growth = new Vector3(1, 1, 1);
		game.death2.AddComponent<SFB_ParticleTrailRotation>().rotationSpeed = new Vector3(0, 90, 0);
		game.death2.AddComponent<KillScript>();

		game.engineFire = Engine.Template("EngineFire");
		game.engineFire.AddComponent<Light>();
		game.engineFire.AddComponent<SFB_LightFlicker>();

		game.pickupSpike = Engine.Template("PickupSpike");
		game.pickupSpike.tag = "Pickup_Spike";
		game.pickupSpike.AddComponent<Collider>().isTrigger = true;
		game.pickupSpike.GetComponent<Collider>().radius = 1;
		game.pickupSpike.AddComponent<Pickup>();

		game.spike = Engine.Template("Spike");
		game.spike.AddComponent<Spike>();

		Car("Player1", 19, "_P1");
		Car("Player2", -19, "_P2");
	}

	// A car standing where SpawnTimer puts it back, facing the centre, on its own axes.
	static void Car(string tag, float x, string axes)
	{
		var o = new GameObject(tag) { tag = tag };
		o.transform.position = new Vector3(x, 0, 0);
		o.transform.rotation = Quaternion.LookRotation(new Vector3(-x, 0, 0));
		o.AddComponent<Rigidbody>().mass = 0.8f;
		o.AddComponent<Collider>().radius = 1;
		o.AddComponent<PlayerHealth>();
		var car = o.AddComponent<PlayerControl>();
		car.horizontalCtrl = "Horizontal" + axes;
		car.verticalCtrl = "Vertical" + axes;
		car.boostCtrl = "Fire1" + axes;
		car.pickupCtrl = "Fire2" + axes;
	}
}

/// <summary>What the fade clip does: the overlay's alpha goes to 0 while FadeIn is set, else to 1, over a second.</summary>
public class Fade : MonoBehaviour
{
	void Update()
	{
		var image = GetComponent<Image>();
		var c = image.color;
		float step = GetComponent<Animator>().GetBool("FadeIn") ? -Time.deltaTime : Time.deltaTime;
		image.color = new Color(c.r, c.g, c.b, Mathf.Clamp(c.a + step, 0, 1));
	}
}

/// <summary>The arena's 50 by 50 floor at y 0: it holds up a body over it, and one that leaves it falls.</summary>
public class Floor : MonoBehaviour
{
	void Update()
	{
		foreach (var body in FindObjectsOfType<Rigidbody>())
		{
			var p = body.transform.position;
			if (System.Math.Abs(p.x) <= 25 && System.Math.Abs(p.z) <= 25 && p.y < 0 && p.y > -0.5f)
			{
				body.transform.position = new Vector3(p.x, 0, p.z);
				body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
			}
		}
	}
}
