// The start program: it plays the Unity engine's part and no more. It builds the game's two scenes
// in code, as their scene files would hold them, runs the frames, and turns typed commands into
// taps, button clicks and contacts, printing a status line after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	static GameManager game;
	static GameObject car, canvas;
	static GameObject[] panels;
	static Button[] levels;
	static Text jumps;

	public static void Main (string[] args)
	{
		// The preferences file is the first argument, else the CAR_PREFS environment variable,
		// else prefs.txt in the working directory.
		Console.WriteLine (Start (args.FirstOrDefault () ?? Environment.GetEnvironmentVariable ("CAR_PREFS") ?? "prefs.txt"));
		// Reads commands until input ends or a trimmed line is "quit"; each command prints its own
		// status line.
		for (string line; (line = Console.ReadLine ()) != null && line.Trim () != "quit";)
			Console.WriteLine (Run (line));
	}

	// Starts the game as the engine does: scene 0, then the frames until its Startup loads scene 1.
	public static string Start (string prefsFile)
	{
		// Invariant culture makes "wait 1.5" parse, and the status numbers print, with a dot
		// whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset ();
		PlayerPrefs.Open (prefsFile);
		Engine.BuildScene = i => { if (i == 0) Scene0 (); else Scene1 (); };
		game = null;
		SceneManager.LoadScene (0);
		// Scene 1's builder sets game, which ends this loop; the 1000-frame cap stops a start that
		// never loads it from spinning forever.
		for (int i = 0; game == null && i < 1000; i++)
			Engine.Frame ();
		// Loading wakes the new scene's objects at the end of a frame, and their Start runs only
		// at the head of the next, so this extra frame starts them before the first status.
		Engine.Frame ();
		return Status ();
	}

	public static string Run (string command)
	{
		// Two empty words are appended so w[1] and w[2] always exist: "tap" becomes tap, "", "", a
		// bottom tap, and "reward 1" has no skip word.
		var w = command.Split (' ', StringSplitOptions.RemoveEmptyEntries).Concat (new[] { "", "" }).ToArray ();
		// A bad command, a bad number or a missing object is caught and shows up as an exception
		// line in the status instead of ending the program.
		Engine.Try (() => Do (w));
		// Cleared after each command, so a "skip" applies to that one reward only.
		Advertisement.skipped = false;
		// One frame per command lets Update see a tap before Frame clears the button.
		Engine.Frame ();
		return Status ();
	}

	static void Do (string[] w)
	{
		var body = car.GetComponent<Rigidbody2D> ();
		switch (w[0])
		{
		case "level":
			int n = int.Parse (w[1]);
			// Levels count from 1; a number outside 1 to 3 throws and is reported, and Click drops
			// a locked button's click.
			Click (levels[n - 1].gameObject, () => game.MissionStart (n));
			break;
		case "tap":
			Input.buttonDown = "Fire1";
			// With Screen.height 800, "top" puts the pointer at y 790 and any other word at y 10.
			Input.mousePosition = new Vector3 (0, w[1] == "top" ? Screen.height - 10 : 10);
			break;
		case "wait":
			// Seconds become fixed steps and Run's own frame makes the last one: wait 1 gives 1 /
			// 0.02 = 50 steps, 49 here and one after.
			for (int i = (int)Math.Round (float.Parse (w[1]) / Time.fixedDeltaTime); i > 1; i--)
				Engine.Frame ();
			break;
		case "coin":
			UnityEngine.Object.FindObjectsOfType<Coin> ().First ().gameObject.SendMessage ("OnTriggerEnter2D", car.GetComponent<Collider2D> ());
			break;
		case "land":
			// Puts the car back at ground height with no vertical speed, keeping its x, then
			// reports a ground contact to each tire.
			car.transform.position = new Vector3 (car.transform.position.x, 0.5f, -1);
			body.velocity = new Vector2 (body.velocity.x, 0);
			foreach (var tire in car.GetComponentsInChildren<CarTire> ())
				tire.gameObject.SendMessage ("OnCollisionEnter2D", Contact ("Ground"));
			break;
		case "crash":
			car.SendMessage ("OnCollisionEnter2D", Contact ("Ground"));
			break;
		case "stop":
		case "finish":
			car.SendMessage ("OnTriggerEnter2D", Contact (w[0] == "stop" ? "Stop" : "End").collider);
			break;
		case "next":
			// The win and lose panels serve as their buttons, so next and retry do nothing unless
			// that panel is showing.
			Click (panels[2], game.NextLevel);
			break;
		case "retry":
			Click (panels[3], game.ResetLevel);
			break;
		case "reward":
			// The word after the reward number marks it skipped; the canvas is always active, so a
			// reward click always goes through.
			Advertisement.skipped = w[2] == "skip";
			Click (canvas, () => GameObject.Find ("AdManager").GetComponent<AdManager> ().ShowVideoAdReward (int.Parse (w[1])));
			break;
		default:
			throw new ArgumentException ("unknown command: " + w[0]);
		}
	}

	// A button that is hidden or not interactable ignores the click; the others play the menu sound.
	static void Click (GameObject button, Action onClick)
	{
		// Panels and the canvas have no Button, so ?. gives null, which is not false, and only the
		// active check applies to them.
		if (!button.activeInHierarchy || button.GetComponent<Button> ()?.interactable == false)
			return;
		GameObject.FindWithTag ("Audio").GetComponent<AudioManager> ().MenuButton ();
		onClick ();
	}

	/// <summary>
	/// A contact half a unit below the car's position, against the first active object with the
	/// tag.
	/// </summary>
	static Collision2D Contact (string tag)
	{
		var p = car.transform.position;
		return new Collision2D { collider = GameObject.FindWithTag (tag).GetComponent<Collider2D> (), contacts = new[] { new ContactPoint2D { point = new Vector2 (p.x, p.y - 0.5f) } } };
	}

	static string Status ()
	{
		var cam = Camera.main;
		// A level button reads locked when not interactable, highlighted when its image's blue is
		// below 1 (white is 1), otherwise open.
		var buttons = levels.Select ((b, i) => i + 1 + ":" + (!b.interactable ? "locked" : b.GetComponent<Image> ().color.b < 1 ? "highlighted" : "open"));
		// Begins with the first active panel's name, empty when none is active, which the tests
		// check with StartsWith.
		var s = $"{panels.FirstOrDefault (p => p.activeSelf)?.name} jumps {jumps.text} | car {car.transform.position} v {car.GetComponent<Rigidbody2D> ().velocity}"
			+ $" | camera {cam.transform.position} zoom {cam.orthographicSize:0.##} | MyCoin {PlayerPrefs.GetInt ("MyCoin")} MyJump {PlayerPrefs.GetInt ("MyJump")}"
			+ $" LevelNumber {PlayerPrefs.GetInt ("LevelNumber")} | levels {string.Join (" ", buttons)}";
		// Lines the engine printed since the last status follow, one indented line each, then are
		// cleared so none repeats.
		s += string.Concat (Engine.Output.Select (l => "\n  " + l));
		Engine.Output.Clear ();
		return s;
	}

	static GameObject Make (string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0)
	{
		var g = new GameObject (name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3 (x, y);
		return g;
	}

	// Sets serialized fields by name, as Unity's scene loader does.
	static T Set<T> (T c, params object[] fields)
	{
		// Takes name and value pairs; each name must be a field declared on T, private or not.
		for (int i = 0; i < fields.Length; i += 2)
			typeof (T).GetField ((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (c, fields[i + 1]);
		return c;
	}

	static T Add<T> (GameObject g, params object[] fields) where T : Component, new ()
	{
		return Set (g.AddComponent<T> (), fields);
	}

	static object[] Sounds (params string[] names)
	{
		// Each name becomes a field name plus a clip of the same name, so the field and its
		// printed line match, as in "sound JumpSnd".
		return names.SelectMany (n => new object[] { n, new AudioClip { name = n } }).ToArray ();
	}

	static ParticleSystem Effect (string name, GameObject parent, bool prefab = false)
	{
		var g = Make (name, parent);
		// A prefab effect destroys its copy after 1 second and plays as soon as the copy is woken;
		// a child effect does not play on waking.
		if (prefab)
			Add<TimedObjectDestructor> (g, "timeOut", 1f);
		return Add<ParticleSystem> (g, "playOnAwake", prefab);
	}

	static void Scene0 ()
	{
		Make ("Startup").AddComponent<Startup> ();
		Make ("AdManager").AddComponent<AdManager> ();
	}

	static void Scene1 ()
	{
		var assets = Make ("Prefabs");
		// Inactive, so the objects kept under it run no code and are not found by Find or
		// FindWithTag.
		assets.SetActive (false);
		var cam = Make ("Main Camera", null, "MainCamera");
		cam.transform.position = new Vector3 (0, 1.5f, -10);
		Add<Camera> (cam, "orthographicSize", 7.5f);
		Add<AudioSource> (cam, "volume", 0.3f);
		Add<CameraFollow> (cam, "cameraOffset", new Vector3 (-6, 0));
		var audio = Make ("Audio", null, "Audio");
		audio.AddComponent<AudioSource> ();
		Add<AudioManager> (audio, Sounds ("GetMoneySnd", "NoMoneySnd", "BuySnd", "AddSnd", "MenuButtonSnd", "MissionStartSnd", "WastedSnd"));
		Make ("MyAnalytics").AddComponent<MyAnalytics> ();
		foreach (var tag in new[] { "Ground", "Stop", "End" })
			Make (tag, null, tag).AddComponent<Collider2D> ();

		canvas = Make ("Canvas");
		// Order matters: indices 0 to 3 name these panels in Status, Do and the MenuManager
		// fields.
		panels = new[] { "LevelMenu", "InGameBar", "WinPanel", "LosePanel" }.Select (n => Make (n, canvas)).ToArray ();
		jumps = Make ("DoubleJumpText", panels[1]).AddComponent<Text> ();
		foreach (var p in panels.Skip (1))
			p.SetActive (false);
		levels = Enumerable.Range (1, 3).Select (n =>
		{
			var b = Make ("Level" + n, panels[0]);
			Add<LevelSelectBtn> (b, "LevelNumber", n);
			b.AddComponent<Image> ();
			return b.AddComponent<Button> ();
		}).ToArray ();
		var menu = Add<MenuManager> (canvas, "LevelMenu", panels[0], "InGameBar", panels[1], "WinPanel", panels[2], "LosePanel", panels[3], "DoubleJumpText", jumps);

		var coinFx = Effect ("CoinFx", assets, true).gameObject;
		var missions = Enumerable.Range (1, 3).Select (n => Make ("Mission" + n, assets)).ToArray ();
		foreach (var m in missions)
			for (int i = 0; i < 3; i++)
				Add<Coin> (Make ("Coin", m, "Untagged", 10 * i + 5, 2), "CoinFx", coinFx);
		var trees = Make ("Trees");
		trees.AddComponent<Trees> ();
		var backTrees = Enumerable.Range (1, 3).Select (n => Make ("BackTrees" + n, trees)).ToArray ();

		car = Make ("Car", null, "Player");
		car.transform.position = new Vector3 (-21, 0.5f, -1);
		car.AddComponent<Rigidbody2D> ();
		Add<AudioSource> (car, "volume", 0.8f);
		car.AddComponent<Collider2D> ();
		var tires = new CarTire[2];
		var wheels = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			// Tires sit at local x -1.5 and 1.5, 0.5 below the car, each with a Wheel child listed
			// in Tires.
			var t = Make ("Tire", car, "Tire", 3 * i - 1.5f, -0.5f);
			wheels[i] = Make ("Wheel", t).transform;
			tires[i] = Add<CarTire> (t, "HaveEffect", true, "GrassEffect", Effect ("GrassEffect", t));
		}
		var driver = Make ("Driver", car, "Untagged", 0, 0.8f);
		// Six driver parts stacked 0.1 apart, with colliders off and kinematic bodies.
		var parts = Enumerable.Range (0, 6).Select (i => Make ("DriverPart" + i, driver, "Untagged", 0, 0.1f * i)).ToArray ();
		foreach (var p in parts)
		{
			Add<Collider2D> (p, "enabled", false);
			Add<Rigidbody2D> (p, "bodyType", RigidbodyType2D.Kinematic);
			p.AddComponent<SpriteRenderer> ();
		}
		for (int i = 0; i < 5; i++)
			Add<HingeJoint2D> (driver, "enabled", false);
		game = Make ("GameManager").AddComponent<GameManager> ();
		var player = Add<CarPlayer> (car, new object[] { "JumpForce", 8f, "gameManager", game, "CenterMass", new Vector2 (0, -0.3f),
			"Tires", wheels, "_carTires", tires, "Driver", driver, "DriverColliders", parts.Select (p => p.GetComponent<Collider2D> ()).ToArray (),
			"DriverRigidbody", parts.Select (p => p.GetComponent<Rigidbody2D> ()).ToArray (), "DoubleJumpFx", Effect ("DoubleJumpFx", car),
			"CarHitEffect", Effect ("CarHitEffect", assets, true).gameObject, "DriverSprite", new[] { new CarPlayer.DriverSpriteItem { name = "Driver1",
			sp = parts.Select (p => new Sprite { name = "Driver1_" + p.name }).ToArray () } } }.Concat (Sounds ("ImpactSnd", "DieSnd", "JumpSnd", "DoubleJumpSnd")).ToArray ());
		foreach (var t in tires)
			t.carPlayer = player;
		// The car stays hidden, and so unseen by FindWithTag, until a mission brings it out.
		car.SetActive (false);
		Set (game, "menuManager", menu, "PlayerCar", new[] { car }, "PlayerDriver", new[] { driver }, "Missions", missions, "FirstBackTrees", backTrees);
	}
}
