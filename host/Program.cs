// The start: a console host that plays Unity's part. It builds each scene's objects, runs frames of
// 1/30 s and turns typed commands into a player's taps, keys, tilt and collisions (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// One frame lasts 1/30 s of game time, and wait turns seconds into a count of these frames.
	/// </summary>
	const float Step = 1f / 30;

	public static void Main()
	{
		// Start has already run one frame, so the menu is built and awake before the first command
		// is read; the loop ends at end of input or once Application.Quit sets Engine.quit.
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	/// <summary>Starts the game at the main menu.</summary>
	public static void Start()
	{
		// Cleared so the game can be started again after a quit, as the tests do.
		Engine.quit = false;
		// The builder must be in place before the first frame, because LoadLevel only records the
		// scene name and Frame does the building.
		Engine.buildScene = Build;
		Application.LoadLevel("MainMenu");
		Engine.Frame(Step);
	}

	/// <summary>Runs one typed command, then one frame (wait runs its frames instead).</summary>
	public static void Command(string line)
	{
		// Extra spaces give no empty words, and an empty line gives no first word, so it hits case
		// null and runs no frame.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		try
		{
			switch (word.FirstOrDefault())
			{
				case null: return;
				// "Script.Method" splits into a class name and a method, and the remaining words
				// parse as ints boxed for the reflective call; for example, "tap
				// BusSelectionScript.BusButtonClicked 1" calls BusButtonClicked(1).
				case "tap": Tap(word[1].Split('.'), word.Skip(2).Select(n => (object)int.Parse(n)).ToArray()); break;
				// Frame clears the key after Update, so it counts as pressed for one frame only.
				case "key": Input.key = Enum.Parse<KeyCode>(word[1]); break;
				case "tilt": Input.acceleration = new Vector3(Number(word[1]), Number(word[2]), 0); break;
				case "drive": Find("CAR").GetComponent<EVP.VehicleController>().speed = Number(word[1]); break;
				// Each component of the named object gets OnTriggerEnter with the car's collider,
				// whose tag is Player.
				case "hit": Find(word[1]).SendMessage("OnTriggerEnter", Find("CAR").GetComponent<Collider>()); break;
				// For example, wait 14.2 gives 426 frames, while wait 0 rounds to 0 and is raised
				// to one frame.
				case "wait": frames = Math.Max(1, (int)Math.Round(Number(word[1]) / Step)); break;
				case "look":
					foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
						Console.WriteLine(o.name + (o.GetComponent<Text>() is Text t ? ": " + t.text : ""));
					break;
				case "prefs":
					foreach (string pref in File.Exists(PlayerPrefs.path) ? File.ReadAllLines(PlayerPrefs.path) : new string[0]) Console.WriteLine(pref);
					break;
				// An unknown word prints the help and, unlike the other commands, runs no frame.
				default: Console.WriteLine("Commands: tap Script.Method [n], key Escape, tilt X Y, drive KMH, hit NAME, wait SECONDS, look, prefs"); return;
			}
		}
		catch (Exception e)
		{
			// A missing word, a bad number or an unknown name ends the command here, but its
			// frames still run; that is one frame if wait itself failed.
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}
		// Stops early once a frame quits the game.
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame(Step);
	}

	/// <summary>
	/// The invariant culture makes "14.2" parse the same under any system locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>An object of the current scene by name, active or not.</summary>
	static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("No " + name + " here");

	/// <summary>A UI button: holds its script, so it reaches it whether its object is active or not.</summary>
	static void Tap(string[] button, object[] args)
	{
		// Searches every object, hidden ones too, in creation order, and takes the first behaviour
		// whose class name matches.
		MonoBehaviour script = Engine.objects.SelectMany(o => o.components).OfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == button[0]);
		// Only public methods pass this check, whereas Engine.Send would call a private method or
		// silently do nothing when none exists.
		if (script?.GetType().GetMethod(button[1]) == null) throw new ArgumentException("No button " + string.Join(".", button) + " here");
		Engine.Send(script, button[1], args);
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		// The new object adds itself to Engine.objects; while a scene is being built, Show is
		// silenced, so hiding the object prints nothing.
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}

	/// <summary>Each scene holds the objects the scripts find or are handed, named as they name them.</summary>
	static bool Build(string scene)
	{
		// These names must match the ones the scripts pass to Application.LoadLevel, which Frame
		// hands to this method.
		if (scene == "MainMenu")
		{
			Make("MainMenu").AddComponent<MainMenuScript>();
			Make("Store").AddComponent<SoomlaIAPScript>();
			Make("RateUsDialogue");
			Make("ExitDialogue");
		}
		else if (scene == "Bus Selection")
		{
			Make("BusSelection").AddComponent<BusSelectionScript>();
			for (int i = 1; i <= 3; i++) Make("Vehicle" + i + "Button");
		}
		else if (scene == "Level Selection")
		{
			LevelSelectionScript selection = Make("LevelSelection").AddComponent<LevelSelectionScript>();
			GameObject levels = Make("LEVELS");
			// locks[i - 1] belongs to level i.
			selection.locks = new GameObject[10];
			for (int i = 1; i <= 10; i++)
			{
				GameObject button = Make("Level" + i + "Button", levels);
				selection.locks[i - 1] = Make("Lock" + i, button);
				GameObject stars = Make("Level" + i + "Stars", button);
				// Each level button holds three star images that start switched off; nothing is
				// printed for this, because Show is silent during building.
				for (int s = 1; s <= 3; s++) Make("Level" + i + "Star" + s, stars).AddComponent<Image>().enabled = false;
			}
			Make("Loading").AddComponent<Image>().enabled = false;
		}
		else if (Enumerable.Range(1, 10).Any(i => scene == "Level" + i)) BuildLevel();
		else return false;
		return true;
	}

	static void BuildLevel()
	{
		GameObject car = Make("CAR");
		// Rings count only a collider whose tag is Player.
		car.tag = "Player";
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		car.AddComponent<EVP.VehicleController>();
		Make("Body", car);
		GameObject wings = Make("Wings", car);
		Make("LeftWing", wings, false);
		Make("RightWing", wings, false);
		GameObject lights = Make("BackLights", car);
		Make("LeftBackLight", lights, false);
		Make("RightBackLight", lights, false);
		GameObject accelerometer = Make("AccelerometerDialogue", null, false);
		MoveCarScript move = car.AddComponent<MoveCarScript>();
		// While disabled, it gets Awake when the scene wakes but no OnEnable and no Update until
		// it is enabled.
		move.enabled = false;
		move.AccelerometerDialogue = accelerometer;
		move.smoothSpeedFactor = 5;
		car.AddComponent<VehicleNitro>().enabled = false;
		GameObject manager = Make("VehicleManager");
		manager.AddComponent<EVP.VehicleManager>().vehicle = car;
		manager.AddComponent<EVP.VehicleStandardInput>();
		Make("LevelCompleteSound").AddComponent<AudioSource>();
		Make("MainmenuSOund").AddComponent<AudioSource>();
		GameObject carControls = Make("CarControls");
		foreach (string name in new[] { "STEER", "Left", "Right", "Custom D-Pad-like Joystick" }) Make(name, carControls);
		GameObject pause = Make("PauseDialogue");
		foreach (string name in new[] { "buttonCheck", "steerCheck", "joyStickCheck" }) Make(name, pause);
		pause.AddComponent<PauseMenuScript>();
		GameObject rings = Make("Rings");
		// The three rings share one parent, so each ring's Awake reads childCount as 3.
		for (int i = 1; i <= 3; i++) Make("Ring" + i, rings).AddComponent<RingsControlScript>();
		Make("Health").AddComponent<HealthHnadler>();
		Make("Ads").AddComponent<GoogleMobileAdsDemoScript>();
		GameObject objective = Make("ObjectiveDialogue");
		objective.AddComponent<ObjectiveDialogScript>();
		GamePlayScript game = Make("GamePlay").AddComponent<GamePlayScript>();
		game.timetext = Make("Timer").AddComponent<Text>();
		game.totalTime = 90;
		// GameButtons holds the plane, car and pause buttons in that order, and PlaneButton is the
		// same object as index 0.
		game.GameButtons = new[] { Make("PlaneBtn", null, false), Make("CarBtn", null, false), Make("PauseBtn") };
		game.PlaneButton = game.GameButtons[0];
		game.carControls = carControls;
		game.PlaneControls = Make("PlaneControls", null, false);
		game.GameCompleteDialogue = Make("GameCompleteDialogue", null, false);
		game.GameFailDialogue = Make("GameFailDialogue", null, false);
		game.ObjectiveDialogue = objective;
		game.PauseDialogue = pause;
		game.AccelerometerDialogue = accelerometer;
		// Vehicle1 to Vehicle3 are children of the car.
		game.com = new[] { Make("Vehicle1", car), Make("Vehicle2", car), Make("Vehicle3", car) };
	}
}
