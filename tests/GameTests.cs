/*
 * Drives the host program's Start and Run as the console would, then checks the status text they
 * return, the saved preferences and the objects in the built scene. Start resets the engine and
 * opens a preferences file: with no file a fresh, empty temporary file gives a first launch, while
 * passing the same file again shows what a second launch keeps. The engine, its preferences and
 * the program's scene are static and shared, so test parallelization is turned off for the
 * assembly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays the start program's scenes by its typed commands, from a first launch.
public class GameTests
{
	static string Start (string file = null) => Program.Start (file ?? Path.GetTempFileName ());
	/// <summary>
	/// Statuses are joined, so a line printed by any command in the sequence is found.
	/// </summary>
	static string Play (params string[] commands) => string.Concat (commands.Select (Program.Run));
	static int Pref (string key) => PlayerPrefs.GetInt (key);
	/// <summary>
	/// Null while the car is hidden, as it is before a mission starts.
	/// </summary>
	static GameObject Car => GameObject.FindWithTag ("Player");

	[Fact]
	public void FirstLaunchWritesDefaultsOnceAndASecondStartKeepsWhatWasSaved ()
	{
		var file = Path.GetTempFileName ();
		Assert.Contains ("scene 1 loaded", Start (file));
		Assert.Equal (1, PlayerPrefs.GetFloat ("GameVolume"));
		Assert.Equal (new[] { 1, 0, 1, 0, 1 }, new[] { "Car_1", "CarSelect", "Driver_1", "DriverSelect", "GameOpen" }.Select (Pref));
		PlayerPrefs.SetFloat ("GameVolume", 0.5f);
		Start (file);
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("GameVolume"));
		// GameOpen counts starts: 1 on the first, 2 on the second.
		Assert.Equal (2, Pref ("GameOpen"));
	}

	[Fact]
	public void LevelMenuOpensLevelNOnceLevelNumberReachesNMinusOneAndHighlightsIt ()
	{
		var file = Path.GetTempFileName ();
		Assert.Contains ("levels 1:highlighted 2:locked 3:locked", Start (file));
		// Level 2 is still locked, so the click is ignored and the menu stays.
		Assert.StartsWith ("LevelMenu", Play ("level 2"));
		PlayerPrefs.SetInt ("LevelNumber", 1);
		Assert.Contains ("levels 1:open 2:highlighted 3:locked", Start (file));
		Assert.StartsWith ("InGameBar", Play ("level 2"));
		Play ("finish");
		// GetComponentsInChildren here also searches hidden objects, so the hidden level menu is
		// found and reopened by hand.
		var menu = GameObject.Find ("Canvas").GetComponentsInChildren<LevelSelectBtn> ()[0].transform.parent.gameObject;
		menu.SetActive (true);
		var s = Play ("level 3");
		Assert.StartsWith ("InGameBar", s);
		// Winning level 2 raised LevelNumber to 2, which unlocks and highlights level 3.
		Assert.Contains ("levels 1:open 2:open 3:highlighted", s);
	}

	[Fact]
	public void MissionStartBuildsItsLevelAndBringsOutTheCar ()
	{
		Start ();
		PlayerPrefs.SetInt ("MyJump", 3);
		var s = Play ("level 1");
		Assert.StartsWith ("InGameBar jumps 3", s);
		Assert.Contains ("sound MissionStartSnd", s);
		Assert.Equal (1, Pref ("GamePlayed"));
		// The sixth renderer, on DriverPart5, gets the matching sixth sprite.
		Assert.Equal ("Driver1_DriverPart5", Car.GetComponentsInChildren<SpriteRenderer> ()[5].sprite.name);
		Assert.Same (Car.transform, Camera.main.GetComponent<CameraFollow> ().target);
		Assert.NotNull (GameObject.Find ("Mission1"));
		Play ("finish", "next");
		Assert.Null (GameObject.Find ("Mission1"));
		Assert.NotNull (GameObject.Find ("Mission2"));
		Assert.Equal (2, Pref ("GamePlayed"));
	}

	[Fact]
	public void CarDrivesAtItsSpeedAndTheCameraFollowsWithinItsClamps ()
	{
		Start ();
		Play ("level 1", "wait 1");
		var car = Car.transform;
		var wheel = Car.GetComponentsInChildren<Transform> ().First (t => t.gameObject.name == "Wheel");
		var cam = Camera.main.transform;
		// From its start at -21, the car is about ten units on after a second, to the nearest
		// unit.
		Assert.Equal (-11, car.position.x, 0);
		Assert.NotEqual (0, wheel.localEulerAngles.z);
		// At car x -11 the camera still holds at 0; after 2.5 seconds it sits about 6 ahead of the
		// car.
		Assert.Equal (0, cam.position.x);
		Play ("wait 1.5");
		Assert.Equal (car.position.x + 6, cam.position.x, 0);
		var y = cam.position.y;
		Play ("tap", "wait 20");
		Assert.True (cam.position.y > y);
		// Twenty more seconds reach the caps: camera x 160 and zoom 12.
		Assert.Equal (160, cam.position.x);
		Assert.Equal (12, Camera.main.orthographicSize);
		Play ("stop");
		// Bodies here keep their velocity, so it is zeroed by hand to show that a tap after the
		// stop moves nothing.
		Car.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		var x = car.position.x;
		Play ("wait 0.5", "tap");
		Assert.Equal (x, car.position.x);
	}

	[Fact]
	public void StoredJumpsGiveOneJumpMoreInTheAirButNotFromTheTopStrip ()
	{
		Start ();
		PlayerPrefs.SetInt ("MyJump", 2);
		Play ("level 1");
		var body = Car.GetComponent<Rigidbody2D> ();
		// A tap in the top strip, at y 790, starts no jump.
		Assert.DoesNotContain ("JumpSnd", Play ("tap top"));
		Assert.Contains ("sound JumpSnd", Play ("tap"));
		// The jump sets vertical speed to the JumpForce of 8 that the program gives the car.
		Assert.Equal (8, body.velocity.y);
		var s = Play ("wait 0.2", "tap");
		Assert.Contains ("sound DoubleJumpSnd", s);
		Assert.Contains ("effect DoubleJumpFx plays", s);
		// One stored jump is spent: 2 becomes 1, shown in the bar and saved.
		Assert.Contains ("InGameBar jumps 1", s);
		Assert.Equal (1, Pref ("MyJump"));
		// A third tap finds a jump left yet does nothing: one extra jump per flight.
		Assert.DoesNotContain ("JumpSnd", Play ("wait 0.2", "tap"));
	}

	[Fact]
	public void LandingGivesTheJumpBackButNotRightAfterTakeOff ()
	{
		Start ();
		Play ("level 1", "tap", "wait 0.2");
		// With no stored jumps, a tap in the air does nothing.
		Assert.DoesNotContain ("JumpSnd", Play ("tap"));
		var s = Play ("land");
		Assert.Contains ("effect GrassEffect plays", s);
		Assert.DoesNotContain ("ImpactSnd", s);
		PlayerPrefs.SetInt ("MyJump", 2);
		Play ("tap", "wait 0.2", "tap", "land");
		// Landing right after the double jump restores no jump.
		Assert.DoesNotContain ("JumpSnd", Play ("wait 0.2", "tap"));
		// After a second aloft, landing plays the impact sound, leaves the car at 0.5 and allows a
		// jump again.
		Assert.Contains ("sound ImpactSnd", Play ("wait 1", "land"));
		Assert.Equal (0.5f, Car.transform.position.y);
		Assert.Contains ("sound JumpSnd", Play ("tap"));
	}

	[Fact]
	public void CoinAddsOneSavedCoinWithItsSoundAndEffectAndIsRemoved ()
	{
		Start ();
		Play ("level 1");
		var s = Play ("coin");
		Assert.Contains ("sound GetMoneySnd", s);
		Assert.Contains ("effect CoinFx plays", s);
		Assert.Equal (1, Pref ("MyCoin"));
		// Mission 1's three coins less the one taken.
		Assert.Equal (2, Object.FindObjectsOfType<Coin> ().Length);
		Play ("wait 1");
		// The effect's copy is gone after its 1-second timeout.
		Assert.Null (GameObject.Find ("CoinFx"));
	}

	[Fact]
	public void CrashEndsTheRunOnceAndRetryPutsTheCarBack ()
	{
		Start ();
		Play ("level 1", "wait 1");
		var s = Play ("crash");
		Assert.StartsWith ("LosePanel", s);
		foreach (var line in new[] { "effect CarHitEffect plays", "sound DieSnd", "sound WastedSnd", "effect GrassEffect stops" })
			Assert.Contains (line, s);
		Assert.DoesNotContain ("DieSnd", Play ("crash"));
		// Skip(1) drops the car's own body, which comes first, leaving the six driver parts.
		var driver = Car.GetComponentsInChildren<Rigidbody2D> ().Skip (1);
		Assert.All (driver, b => Assert.Equal (RigidbodyType2D.Dynamic, b.bodyType));
		Assert.All (driver, b => Assert.True (b.GetComponent<Collider2D> ().enabled));
		// A crash mutes the camera's source at once; within 1.5 seconds the car's source fades to
		// 0 and the zoom drops from 7.5 to below 6.
		Assert.Equal (0, Camera.main.GetComponent<AudioSource> ().volume);
		Play ("wait 1.5");
		Assert.True (Car.GetComponent<AudioSource> ().volume <= 0);
		Assert.True (Camera.main.orthographicSize < 6);
		Assert.StartsWith ("InGameBar", Play ("retry"));
		Assert.Equal (new Vector3 (-21, 0.5f, -1), Car.transform.position);
		Assert.All (driver, b => Assert.False (b.GetComponent<Collider2D> ().enabled));
		Assert.Equal (0.8f, Car.GetComponent<AudioSource> ().volume);
		Assert.Equal (0, Pref ("LevelSelect"));
	}

	[Fact]
	public void FinishWinsOnceAndLevelNumberNeverFalls ()
	{
		var file = Path.GetTempFileName ();
		Start (file);
		var s = Play ("level 1", "finish");
		Assert.Contains ("WinPanel", s);
		Assert.Contains ("analytics LevelPassed level_number=2", s);
		Assert.Equal (1, Pref ("LevelNumber"));
		// After a win, further finish, tap and crash commands change nothing.
		s = Play ("finish", "tap", "crash");
		Assert.DoesNotContain ("LevelPassed", s);
		Assert.DoesNotContain ("JumpSnd", s);
		Assert.DoesNotContain ("DieSnd", s);
		Assert.StartsWith ("InGameBar", Play ("next"));
		Assert.Equal (1, Pref ("LevelSelect"));
		Play ("finish");
		Start (file);
		Play ("level 1", "finish");
		// Level 2's win had saved 2; winning level 1 again leaves it at 2, not 1.
		Assert.Equal (2, Pref ("LevelNumber"));
	}

	[Fact]
	public void EveryTenthMissionEndShowsAnInterstitialButNeverWhenAdFree ()
	{
		Start ();
		Play ("level 1");
		var ends = Enumerable.Range (0, 10).Select (i => Play ("wait 0.3", "crash", "retry")).ToList ();
		// Ten crash-and-retry rounds, of which only the tenth end shows a video.
		Assert.Equal (Enumerable.Range (1, 10).Select (i => i == 10), ends.Select (s => s.Contains ("ad video")));
		Assert.Contains ("analytics ViewedAds Viewed_Ads_Number=1", ends[9]);
		PlayerPrefs.SetInt ("adfree", 1);
		Assert.DoesNotContain ("ad video", string.Concat (Enumerable.Range (0, 10).Select (i => Play ("wait 0.3", "crash", "retry"))));
		// Ad-free rounds show none and leave the viewed count at 1.
		Assert.Equal (1, Pref ("Viewed_Ads_Number"));
	}

	[Fact]
	public void RewardVideosGiveCoinsOrJumpsOnlyWhenWatched ()
	{
		Start ();
		Play ("reward 1");
		// Reward 1 gives 20 coins and reward 2 gives 10 jumps; the skipped reward gives nothing.
		Assert.Equal ((20, 0), (Pref ("MyCoin"), Pref ("MyJump")));
		Play ("reward 2", "reward 1 skip");
		Assert.Equal ((20, 10), (Pref ("MyCoin"), Pref ("MyJump")));
		// Three videos were shown, but only the two watched ones count.
		Assert.Equal (2, Pref ("Viewed_Ads_Number"));
	}

	[Fact]
	public void OneBackgroundTreeSetShowsAndTheTreesFollowTheCamera ()
	{
		Start ();
		Assert.Single (new[] { 1, 2, 3 }, n => GameObject.Find ("BackTrees" + n) != null);
		Play ("level 1", "wait 3");
		// The tree set's x is a third of the camera's, to three decimals.
		Assert.Equal (Camera.main.transform.position.x / 3, GameObject.Find ("Trees").transform.position.x, 3);
	}
}
