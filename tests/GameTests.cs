/*
 * Plays the game through the host's own commands and checks what a player would see. The
 * constructor gives each test a fresh start: console output goes into a StringWriter, saved prefs
 * are wiped, time scale and tilt are reset, and Program.Start loads the main menu. Play clears the
 * captured text, runs each command through Program.Command, and returns what those commands
 * printed. The assertions check printed lines, whether objects are shown, and the prefs file. The
 * engine and PlayerPrefs keep their state in statics, so the tests run one at a time, and the
 * command arrays build on one another to reach a level.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as Unity's is in one process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host's own commands, as a player at the console.</summary>
public class GameTests
{
	/// <summary>
	/// Holds all console output; text written by the constructor's Program.Start stays until the
	/// first Play clears it.
	/// </summary>
	readonly StringWriter screen = new StringWriter();

	/// <summary>
	/// BusButtonClicked 1 stores SelectedBus=2, and LevelButtonClicked 0 loads Level1, just as
	/// LevelButtonClicked 1 loads Level2 further down.
	/// </summary>
	static readonly string[] ToLevel1 =
	{
		"tap MainMenuScript.PlayButtonClicked", "tap BusSelectionScript.BusButtonClicked 1", "tap LevelSelectionScript.LevelButtonClicked 0",
	};
	/// <summary>
	/// Accepting the objective is what lets time run, as
	/// LevelOpensFrozenUntilTheObjectiveIsAccepted shows.
	/// </summary>
	static readonly string[] StartLevel1 = ToLevel1.Append("tap ObjectiveDialogScript.OkButtonClicked").ToArray();
	/// <summary>
	/// 25 km/h is above the 20 at which the plane button appears, so SwitchToPlane can follow.
	/// </summary>
	static readonly string[] Fly = { "drive 25", "tap GamePlayScript.SwitchToPlane", "tap GamePlayScript.AccelerometerSetting" };
	/// <summary>
	/// The final nine seconds give the level, slowed to half speed after the last ring, time to
	/// finish.
	/// </summary>
	static readonly string[] AllRings = { "hit Ring1", "hit Ring2", "hit Ring3", "wait 9" };

	public GameTests()
	{
		Console.SetOut(screen);
		// Clears both the cached values and the file, so no test sees prefs left by another.
		PlayerPrefs.DeleteAll();
		// An earlier test can leave time frozen at 0 or slowed to 0.5, and the value is static.
		Time.timeScale = 1;
		Input.acceleration = new Vector3(0, 0, 0);
		Program.Start();
	}

	/// <summary>Types the commands and answers what the screen showed meanwhile.</summary>
	string Play(params string[] commands)
	{
		// Clearing first makes the result hold only what these commands printed.
		screen.GetStringBuilder().Clear();
		foreach (string command in commands) Program.Command(command);
		return screen.ToString();
	}

	/// <summary>
	/// Finds hidden objects too, and throws when no object has the name.
	/// </summary>
	static GameObject Object(string name) => Engine.objects.First(o => o.name == name);

	/// <summary>Which of the named objects are shown.</summary>
	static string Shown(params string[] names) => string.Join(" ", names.Where(n => Object(n).activeInHierarchy));

	static void AssertInOrder(string screen, params string[] lines)
	{
		int at = 0;
		foreach (string line in lines)
		{
			// Each search starts where the previous line was found, so the lines must appear in
			// the given order.
			at = screen.IndexOf(line, at, StringComparison.Ordinal);
			Assert.True(at >= 0, line + " missing or out of order in:\n" + screen);
		}
	}

	[Fact]
	public void MainMenuButtonsAndBackKey()
	{
		AssertInOrder(Play("tap MainMenuScript.RateButtonClicked", "tap MainMenuScript.likeItClicked"),
			"RateUsDialogue shown", "RateUsDialogue hidden", "Open market://details?id=");
		Assert.Contains("AlreadyRated=1", Play("prefs"));
		AssertInOrder(Play("tap MainMenuScript.RateButtonClicked", "tap MainMenuScript.LaterButtonClicked"), "RateUsDialogue shown", "RateUsDialogue hidden");
		Assert.Contains("Open market://search?q=pub:", Play("tap MainMenuScript.MoreButtonClicked"));
		AssertInOrder(Play("key Escape", "tap MainMenuScript.noButtonClicked"), "Ad shown", "ExitDialogue shown", "ExitDialogue hidden");
		Assert.Contains("Scene Bus Selection loaded", Play("tap MainMenuScript.PlayButtonClicked"));
		// Play moved to bus selection, so the menu is started afresh; this also clears
		// Engine.quit.
		Program.Start();
		Assert.Contains("Quit", Play("key Escape", "tap MainMenuScript.yesButtonCliekd"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RatePromptShowsOnEveryThirdVisitUntilRated()
	{
		string shown = "";
		// The constructor's Start was visit 1. The prompt is expected at visits 2 and 5, three
		// apart, and not at visit 8 once RateButtonClicked was tapped at visit 6.
		for (int visit = 2; visit <= 8; visit++)
		{
			Program.Start();
			if (Object("RateUsDialogue").activeSelf) shown += visit + " ";
			if (visit == 6) Play("tap MainMenuScript.RateButtonClicked");
			Play("tap MainMenuScript.LaterButtonClicked");
		}
		Assert.Equal("2 5 ", shown);
	}

	[Fact]
	public void VehicleButtonStoresTheVehicleOneBased()
	{
		Play("tap MainMenuScript.PlayButtonClicked");
		Assert.Contains("Scene Level Selection loaded", Play("tap BusSelectionScript.BusButtonClicked 2"));
		// Button index 2 is stored as 3, its index plus one.
		Assert.Contains("SelectedBus=3", Play("prefs"));
	}

	[Fact]
	public void LevelSelectionShowsLocksAndStarsAndStartsALevel()
	{
		// With two levels unlocked, Lock3 to Lock10 stay shown, and two stars for level 1 light
		// its first two star images.
		PlayerPrefs.SetInt("totalLevels", 2);
		PlayerPrefs.SetInt("Level1Stars", 2);
		// Half speed here checks that reaching level selection sets time back to 1.
		Time.timeScale = 0.5f;
		Play(ToLevel1.Take(2).ToArray());
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Lock3 Lock10", Shown("Lock1", "Lock2", "Lock3", "Lock10"));
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(s => Object("Level1Star" + s).GetComponent<Image>().enabled));
		AssertInOrder(Play("tap LevelSelectionScript.BackButtonClicked"), "Ad shown", "Scene MainMenu loaded");
		// LevelButtonClicked 1 opens Level2 and records CurrentLevel=2.
		AssertInOrder(Play(ToLevel1.Take(2).Append("tap LevelSelectionScript.LevelButtonClicked 1").ToArray()), "Loading on", "Scene Level2 loaded");
		Assert.Contains("CurrentLevel=2", Play("prefs"));
	}

	[Fact]
	public void LevelOpensFrozenUntilTheObjectiveIsAccepted()
	{
		Play(ToLevel1);
		// Instantiate names the copy after its original plus "(Clone)", so this finds the
		// environment the level created.
		Assert.Contains(Engine.objects, o => o.name == "car flying env(Clone)");
		Assert.Equal(0, Time.timeScale);
		// At time scale 0, every frame's deltaTime is 0, so the timer text never changes and Text
		// prints nothing.
		Assert.DoesNotContain("Timer: ", Play("wait 2"));
		// 90 s less one frame shows as 1 : 29.
		AssertInOrder(Play("tap ObjectiveDialogScript.OkButtonClicked"), "ObjectiveDialogue hidden", "Timer: 1 : 29");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TimerShowsMinutesAndTwoDigitSeconds()
	{
		Play(StartLevel1);
		// 14.2 s plus the OK frame leaves about 75.77 s, shown as 1 : 15; 66.5 s more leaves about
		// 9.27 s, shown as 0 : 09 with a leading zero.
		Play("wait 14.2");
		Assert.Equal("1 : 15", Object("Timer").GetComponent<Text>().text);
		Play("wait 66.5");
		Assert.Equal("0 : 09", Object("Timer").GetComponent<Text>().text);
	}

	[Fact]
	public void TimeRunningOutFailsTheLevel()
	{
		Play(StartLevel1);
		// 93 s runs past the 90 s limit set for the level.
		AssertInOrder(Play("wait 93"), "Timer: 0 : 00", "Sound LevelCompleteSound", "CAR hidden", "PauseBtn hidden", "Interstitial ad shown", "GameFailDialogue shown");
		Assert.False(Object("GameCompleteDialogue").activeSelf);
	}

	[Fact]
	public void FlyingThroughEveryRingCompletesTheLevelAndPaysOnce()
	{
		Play(StartLevel1.Concat(Fly).ToArray());
		string screen = Play(AllRings.Take(3).Append("wait 1").ToArray());
		AssertInOrder(screen, "Ring3 hidden", "Body hidden", "PauseBtn hidden");
		// Time halves after the last ring; since ToLevel1 stored SelectedBus=2, Vehicle2 is
		// expected to turn while Vehicle1 keeps angle 0.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Object("Vehicle2").transform.localEulerAngles.y > 0);
		Assert.Equal(0, Object("Vehicle1").transform.localEulerAngles.y);
		screen += Play("wait 8");
		AssertInOrder(screen, "Sound LevelCompleteSound", "CAR hidden", "Interstitial ad shown", "GameCompleteDialogue shown");
		// Only one interstitial may show, although the level ends over many frames.
		Assert.Single(screen.Split('\n'), l => l == "Interstitial ad shown");
		string prefs = Play("prefs");
		// Finishing level 1 with no saved progress raises totalLevels to 2 and pays 1000 cash.
		Assert.Contains("totalLevels=2", prefs);
		Assert.Contains("UserCash=1000", prefs);
	}

	[Fact]
	public void ReplayingAnOlderLevelPaysButUnlocksNothing()
	{
		// Level 3 is already unlocked, so finishing level 1 leaves totalLevels at 3 but still
		// pays.
		PlayerPrefs.SetInt("totalLevels", 3);
		Play(StartLevel1.Concat(Fly).Concat(AllRings).ToArray());
		string prefs = Play("prefs");
		Assert.Contains("totalLevels=3", prefs);
		Assert.Contains("UserCash=1000", prefs);
	}

	[Fact]
	public void CarTurnsIntoPlaneAndBack()
	{
		Play(StartLevel1);
		Play("drive 19");
		// At 19 km/h the plane button stays hidden, and at 20 km/h it appears.
		Assert.False(Object("PlaneBtn").activeSelf);
		Play("drive 20");
		Assert.True(Object("PlaneBtn").activeSelf);
		GameObject car = Object("CAR");
		float height = car.transform.position.y;
		Assert.Contains("AccelerometerDialogue shown", Play("tap GamePlayScript.SwitchToPlane"));
		Assert.Equal("CarBtn PlaneControls LeftWing RightWing", Shown("PlaneBtn", "CarBtn", "CarControls", "PlaneControls", "LeftWing", "RightWing"));
		// SwitchToPlane lifts the car by exactly one unit.
		Assert.Equal(height + 1, car.transform.position.y);
		Assert.True(car.GetComponent<Rigidbody>().isKinematic);
		Assert.False(car.GetComponent<EVP.VehicleController>().enabled);
		Assert.False(Object("VehicleManager").GetComponent<EVP.VehicleStandardInput>().enabled);
		Assert.Contains("AccelerometerDialogue hidden", Play("tap GamePlayScript.AccelerometerSetting"));
		Assert.True(car.GetComponent<MoveCarScript>().enabled);
		Play("tap GamePlayScript.SwitchToCar");
		Assert.Equal("PlaneBtn CarControls", Shown("PlaneBtn", "CarBtn", "CarControls", "PlaneControls", "LeftWing", "RightWing"));
		Assert.False(car.GetComponent<Rigidbody>().isKinematic);
		Assert.False(car.GetComponent<MoveCarScript>().enabled);
		Assert.True(car.GetComponent<EVP.VehicleController>().enabled);
		Assert.True(Object("VehicleManager").GetComponent<EVP.VehicleStandardInput>().enabled);
	}

	[Fact]
	public void TiltAndTurnButtonsSteerThePlaneForwardAtItsSpeed()
	{
		Play(StartLevel1.Concat(Fly).ToArray());
		Transform plane = Object("CAR").transform;
		Play("tap GamePlayScript.LeftButtonDown", "wait 1", "tap GamePlayScript.LeftButtonUp");
		// Holding left for 1 s (30 frames) turns yaw 30 degrees down; localEulerAngles wraps -30
		// to 330.
		Assert.Equal(330, plane.localEulerAngles.y, 0.5);
		// Over 5 s this tilt brings pitch to 7, adds 17.5 to yaw and rolls to -17.5, which reads
		// back as 342.5.
		Play("tilt 0.25 0.1", "wait 5");
		Assert.Equal(7, plane.localEulerAngles.x, 0.1);
		Assert.Equal(330 + 17.5, plane.localEulerAngles.y, 0.5);
		Assert.Equal(360 - 17.5, plane.localEulerAngles.z, 0.1);
		float speed = MoveCarScript.speed;
		Vector3 from = plane.position;
		// wait 0 still runs one frame, in which the plane moves speed/30 along its own forward
		// axis.
		Play("wait 0");
		Vector3 to = plane.position;
		Assert.Equal(speed / 30, Math.Sqrt(Math.Pow(to.x - from.x, 2) + Math.Pow(to.y - from.y, 2) + Math.Pow(to.z - from.z, 2)), 3);
		Assert.True(to.x < from.x && to.y < from.y && to.z > from.z);
	}

	[Fact]
	public void PlaneSpeedStaysBetweenTenAndForty()
	{
		Play(StartLevel1.Concat(Fly).ToArray());
		// Seven seconds reach the cap of 40 from the starting speed, and seven more reach the
		// floor of 10.
		Assert.Contains("Nitro on", Play("tap GamePlayScript.speedUpCar", "wait 7"));
		Assert.Equal(40, MoveCarScript.speed);
		Assert.Contains("Nitro off", Play("tap GamePlayScript.SlowDownCar", "wait 7"));
		Assert.Equal(10, MoveCarScript.speed);
	}

	[Fact]
	public void BrakeLightsAndNitro()
	{
		Play(StartLevel1);
		AssertInOrder(Play("tap GamePlayScript.BrakeButtonPress"), "LeftBackLight shown", "RightBackLight shown");
		AssertInOrder(Play("tap GamePlayScript.BrakeButtonUp"), "LeftBackLight hidden", "RightBackLight hidden");
		AssertInOrder(Play("tap GamePlayScript.NitroButtonDown", "tap GamePlayScript.NitroButtonUp"), "Nitro on", "Nitro off");
	}

	[Fact]
	public void PauseFreezesAndItsButtonsUnfreeze()
	{
		Play(StartLevel1.Append("tap PauseMenuScript.ResumeButtonClicked").ToArray());
		AssertInOrder(Play("tap GamePlayScript.pauseButtonClicked"), "Ad shown", "PauseDialogue shown");
		// While paused, the time scale is 0, so the timer doesn't change.
		Assert.DoesNotContain("Timer: ", Play("wait 2"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("PauseDialogue hidden", Play("tap PauseMenuScript.ResumeButtonClicked"));
		Assert.Equal(1, Time.timeScale);
		AssertInOrder(Play("tap PauseMenuScript.PauseButtonClicked", "tap PauseMenuScript.RestartButtonClicked"), "Ad shown", "Scene Level1 loaded");
		// Home must undo the pause by setting the time scale back to 1 and clearing the static
		// flag, since both outlive the scene.
		Assert.Contains("Scene MainMenu loaded", Play("tap PauseMenuScript.PauseButtonClicked", "tap PauseMenuScript.HomeButtonClicked"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(PauseMenuScript.isGamePaused);
	}

	[Fact]
	public void GameButtonsHideAndShow()
	{
		Play(StartLevel1);
		AssertInOrder(Play("tap GamePlayScript.HideGameButtons"), "PauseBtn hidden");
		AssertInOrder(Play("tap GamePlayScript.ShowGameButtons"), "PlaneBtn shown", "CarBtn shown", "PauseBtn shown");
	}

	[Fact]
	public void ControlOptionsShowOneCheckAndOneControlSet()
	{
		Play(ToLevel1);
		// Three checkmarks and four control sets; each option shows one check and its controls,
		// and stores Controls as 1, 2 or 3.
		string[] controls = { "buttonCheck", "steerCheck", "joyStickCheck", "STEER", "Left", "Right", "Custom D-Pad-like Joystick" };
		Play("tap PauseMenuScript.SteeringOptionClicked");
		Assert.Equal("steerCheck STEER", Shown(controls));
		Assert.Contains("Controls=2", Play("prefs"));
		Play("tap PauseMenuScript.joystickOptionClicked");
		Assert.Equal("joyStickCheck Custom D-Pad-like Joystick", Shown(controls));
		Assert.Contains("Controls=3", Play("prefs"));
		Play("tap PauseMenuScript.ButtonsOptionClicked");
		Assert.Equal("buttonCheck Left Right", Shown(controls));
		Assert.Contains("Controls=1", Play("prefs"));
	}

	[Fact]
	public void HealthPickupAddsOneHealthAndHides()
	{
		Play(StartLevel1);
		// healthCount is static, so the test compares against its value at level start rather than
		// a fixed number.
		int health = GamePlayScript.healthCount;
		Assert.Contains("Health hidden", Play("hit Health"));
		Assert.Equal(health + 1, GamePlayScript.healthCount);
	}

	[Fact]
	public void StoreRegistersTheCatalogueAtMenuStart()
	{
		// Reads the whole capture, because the store registered its items during the constructor's
		// Program.Start, before any Play cleared the text.
		string screen = this.screen.ToString();
		Assert.Contains("Store registered coins_id Coins", screen);
		Assert.Contains("Store registered no_ads Unlock All, com.samplemakers.flying.car.extreme.gt.stunts.unlockall at 2.99", screen);
		Assert.Contains("Store registered coins10_ID 10 Pack: 10 coins_id, com.game.pack10 at 0.99", screen);
	}
}
