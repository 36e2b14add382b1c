/*
 * RoundTest gives helpers that drive a JUMP round without physics. Round sets the save on the
 * title and lands the opening hop, Jump presses and releases the touch area, and LandOn places the
 * player one unit above a platform and lands it there. Hop chains jumps and landings, Fall drops
 * the player below the street, and Top picks the object of a platform that is landed on.
 * RoundTests uses these helpers to check jumping, pick-ups, the round's end, helicopters, the
 * charge limit and costume health. Reach hops along the course until a platform carrying a given
 * component appears.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A round in the JUMP scene. The engine moves nothing by physics, so the tests put the player
/// over a platform's top and land it there; a jump is a hold and a release of the touch area.
/// </summary>
public abstract class RoundTest : GameTest
{
	protected const string Course = "MINIGAME_JUMP_MANAGER/Course/", Hud = "MINIGAME_JUMP_MANAGER/HUD/";
	/// <summary>
	/// These properties look the singletons up on each read, so after JUMP reloads they return the
	/// new instances.
	/// </summary>
	protected static MINIGAME_JUMP_MANAGER Manager { get { return MINIGAME_JUMP_MANAGER.inst; } }
	protected static GameObject Player { get { return Manager.Player; } }
	protected static Vector2 Velocity { get { return Player.GetComponent<Rigidbody2D>().velocity; } }
	protected static DataManager Data { get { return DataManager.SharedInstance; } }

	// A round past the how-to-play, the opening hop landed on the start building.
	protected static void Round(EGameType mode, int gold = 0, int record = 0)
	{
		Host.Load("Splash");
		// The values are set after the title loads and before JUMP, so the round starts with them.
		Data.GameType = mode; Data.HowToPlay = 1; Data.Intro = 1; Data.Gold = gold; Data.MaxDistance = record;
		Host.Load("JUMP");
		Host.Wait(1);
		LandOn(Course + "0");
	}

	protected static string PathOf(GameObject go)
	{
		string path = go.name;
		// The path is built by prepending parent names. A "Gold" object under "1" under "Course"
		// gives "Course/1/Gold", and a root object gives just its own name.
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	// What the player lands on of platform n: a tower's top, a spinner's platform, else itself.
	protected static string Top(int n)
	{
		// The first path that exists wins: a tower's top, n/n, then a spinner's platform,
		// n/MAIN_SPIN/n. If neither exists, the platform root is used. For example, n = 3 with a
		// tower gives Course/3/3.
		foreach (string top in new[] { Course + n + "/" + n, Course + n + "/MAIN_SPIN/" + n })
			if (Host.Find(top) != null) return top;
		return Course + n;
	}

	// The player comes down on path, that far right of its middle, the contact staying that long.
	protected static void LandOn(string path, float offset = 0f, float stay = 0f)
	{
		Vector3 top = Find(path).transform.position;
		// The player is placed one unit above the top, shifted right by offset, with its z kept.
		// Host.Land is then given the stay time for the contact.
		Player.transform.position = new Vector3(top.x + offset, top.y + 1f, Player.transform.position.z);
		Host.Land(PathOf(Player), path, stay);
	}

	protected static void Jump(float hold = 0.3f)
	{
		Host.Press("MainCamera/TouchArea");
		Host.Wait(hold);
		Host.Release("MainCamera/TouchArea");
		// The short wait after release lets the jump's velocity be set before a test reads it.
		Host.Wait(0.1f);
	}

	// Jumps on along the course, landing on each platform, the venues left out.
	protected static void Hop(params int[] platforms)
	{
		// Each number means one jump and one landing. Numbers can repeat, so Hop(0, 0) jumps twice
		// and lands back on the start building each time.
		foreach (int n in platforms) { Jump(); LandOn(Top(n)); }
	}

	// Off the course: below the street the round ends.
	protected static void Fall()
	{
		Jump();
		// y -13 is below the street. The tenth of a second lets the game register the fall.
		Host.Place(PathOf(Player), Player.transform.position.x, -13f);
		Host.Wait(0.1f);
	}

	protected static string Text(string path) { return Find(path).GetComponent<tk2dTextMesh>().text; }
}

public class RoundTests : RoundTest
{
	// Hops along the course until a platform with T is laid; returns its number.
	static int Reach<T>() where T : Component
	{
		// Platform n is checked before it is hopped on, so the search stops one short of the
		// platform sought. Multiples of 5 are not hopped on. After 39 platforms the search fails
		// with the component's name.
		for (int n = 1; n < 40; n++)
		{
			if (Find(Course + n).GetComponent<T>() != null) return n;
			if (n % 5 != 0) Hop(n);
		}
		throw new Xunit.Sdk.XunitException("no " + typeof(T).Name + " on the course");
	}

	static float CappedJump()
	{
		// A two-second hold reaches the charge limit, as the hold test shows with 2 s and 3 s
		// giving the same speed.
		Jump(2f);
		float up = Velocity.y;
		LandOn(Course + "0");
		return up;
	}

	// ---- 3 jumping ----

	[Fact]
	public void ALongerHoldJumpsHigherUpToTheChargeLimit()
	{
		Round(EGameType.eRecord);
		List<float> up = new List<float>();
		foreach (float hold in new[] { 0.2f, 0.5f, 2f, 3f })
		{
			Jump(hold);
			up.Add(Velocity.y);
			// The horizontal launch speed is always a quarter of the vertical one.
			Assert.Equal(0.25f * Velocity.y, Velocity.x, 3);
			LandOn(Course + "0");
		}
		// The speed rises strictly up to a 2 s hold and is the same at 3 s, where the charge is
		// capped.
		Assert.True(up[0] < up[1] && up[1] < up[2] && up[2] == up[3], string.Join(", ", up));
	}

	[Fact]
	public void ArcadeSpendsHealthOnEachJumpAndDoubleJumpAndTakesNoTouchAtZero()
	{
		Round(EGameType.eArcade);
		Assert.Equal("5", Text(Hud + "Health/Text"));
		Jump();
		Jump(0.1f);                     // the double jump: a fixed push, once in the air
		Assert.Equal(new Vector2(10f, 44f), Velocity);
		Jump(0.1f);
		// A third press in the air leaves the velocity as it was. Health falls from 5 to 3, so
		// only the jump and the double jump were charged.
		Assert.Equal(new Vector2(10f, 44f), Velocity);
		Assert.Equal("3", Text(Hud + "Health/Text"));

		LandOn(Top(1));
		Jump();
		Jump(0.1f);
		LandOn(Top(2));
		Jump();
		Assert.Equal("0", Text(Hud + "Health/Text"));
		Vector2 v = Velocity;
		Jump(0.1f);
		// With health at 0, the touch changes nothing, and HealthCount agrees with the HUD.
		Assert.Equal(v, Velocity);
		Assert.Equal(0, Manager.HealthCount);
	}

	// ---- 4 landing and pick-ups ----

	[Fact]
	public void TopLandingsCountTheDistanceAndCoinsMeatAndBirdsAreTaken()
	{
		Round(EGameType.eArcade);
		Jump();
		Host.Touch(PathOf(Player), Course + "0/Meet");
		// Meat taken at full health is used up, and health stays at 5.
		Assert.Equal("5", Text(Hud + "Health/Text"));
		Assert.False(Active(Course + "0/Meet"));

		Hop(1, 2);
		Assert.Equal("2", Text(Hud + "Distance"));
		Hop(1);
		// Landing back on platform 1 keeps the distance at 2, because the distance is the furthest
		// platform reached.
		Assert.Equal("2", Text(Hud + "Distance"));

		Host.Touch(PathOf(Player), Top(1) + "/Gold");
		Assert.False(Active(Top(1) + "/Gold"));
		Assert.Equal(1, Data.Gold);

		GameObject bird = null;
		// Up to 30 hops on platform 1 until a bird spawns. If none appears, bird stays null and
		// the check below throws.
		for (int i = 0; i < 30 && (bird = Host.Find("BirdEvent(Clone)")) == null; i++) Hop(1);
		Host.Touch(PathOf(Player), "BirdEvent(Clone)");
		Assert.False(bird.GetComponent<Collider2D>().enabled);
		Assert.Equal(2, Data.Gold);
		Assert.Equal("2", Text(Hud + "Coin/Text"));
	}

	[Fact]
	public void ALandingStandsThePlayerOnThePlatformWhereAPeckingBirdTakesOff()
	{
		Round(EGameType.eRecord);
		GameObject bird = null;
		for (int i = 0; i < 30 && (bird = Host.Find("BirdEvent(Clone)")) == null; i++) Hop(0);
		foreach (Transform t in Find("MINIGAME_JUMP_MANAGER/Course").transform)     // a crane's or spinner's root
			if (t.GetComponent<Collider2D>() == null) Assert.False(Host.Land(PathOf(Player), PathOf(t.gameObject)));
		Jump();
		Assert.True(Host.Land(PathOf(Player), Top(2)));
		Transform top = Find(Top(2)).transform;
		// A landing snaps the player onto the top's x, one unit above it.
		Assert.Equal(top.position.x, Player.transform.position.x, 3);
		Assert.Equal(top.position.y + 1f, Player.transform.position.y, 3);
		Host.Wait(0.5f);
		Assert.True(bird.GetComponent<tk2dSpriteAnimator>().IsPlaying("Flying"));

		// Back from the pool it pecks again, and takes off again.
		Host.Wait(5);
		// The bird has gone back to its pool and is inactive. Hops go on until it is active again,
		// for at most 60 tries.
		for (int i = 0; i < 60 && !bird.activeSelf; i++) Hop(0);
		Host.Wait(1);
		Assert.True(bird.GetComponent<tk2dSpriteAnimator>().IsPlaying("Eat"));
		Jump();
		Host.Land(PathOf(Player), Top(2));
		Host.Wait(0.5f);
		Assert.True(bird.GetComponent<tk2dSpriteAnimator>().IsPlaying("Flying"));
	}

	[Fact]
	public void AFlyingBirdBroughtBackCanBeTakenAgain()
	{
		Round(EGameType.eRecord);
		GameObject bird = null;
		for (int i = 0; i < 40 && (bird = Host.Find("FlyingBirdManager(Clone)")) == null; i++) Hop(0);
		Host.Wait(0.1f);
		Assert.Contains("FlyingBirdManager(Clone): clip=Flying", Host.Show());
		Assert.True(Host.Touch(PathOf(Player), "FlyingBirdManager(Clone)"));
		Host.Wait(9);
		Assert.False(bird.activeSelf);
		for (int i = 0; i < 60 && !bird.activeSelf; i++) Hop(0);
		Assert.True(Host.Touch(PathOf(Player), "FlyingBirdManager(Clone)"));
		// Each flying bird pays one coin, so two catches make 2 gold.
		Assert.Equal(2, Data.Gold);
	}

	// ---- 5 the round's end ----

	[Fact]
	public void ABuildingsPoliceChaseEndsTheRound()
	{
		Round(EGameType.eRecord);
		int n = Reach<PlatformBuilding>();
		Hop(n);
		Host.Wait(0.5f);
		// Half a second after the player lands on the building, the police car has moved under it,
		// and the round is still playing.
		Assert.Equal(Find(Course + n).transform.position.x, Find("MINIGAME_JUMP_MANAGER/PoliceCar").transform.position.x, 1);
		Assert.True(Manager.IsPlaying);
		Host.Wait(3);
		Assert.False(Manager.IsPlaying);
		Assert.Equal(0f, Find("PlayButtonAnimScript").transform.localPosition.y);
	}

	[Fact]
	public void ALandingAtZeroHealthEndsTheRoundWithThePoliceCar()
	{
		Round(EGameType.eArcade);
		// Each Hop(0) costs one of the 5 health, so four hops leave 1. The fifth hop spends the
		// last one, and landing at zero health ends the round.
		for (int i = 0; i < 4; i++) Hop(0);
		Assert.True(Manager.IsPlaying);
		Hop(0);
		Assert.False(Manager.IsPlaying);
		Host.Wait(0.6f);
		Assert.Equal(Player.transform.position.x, Find("MINIGAME_JUMP_MANAGER/PoliceCar").transform.position.x, 1);
		Assert.True(Active("MINIGAME_JUMP_MANAGER/Police"));
		Host.Wait(2);
		Assert.Equal(0f, Find("PlayButtonAnimScript").transform.localPosition.y);
	}

	[Fact]
	public void StandingOffCentreTopplesACraneAndDropsOneFiveCoinForAChargingPlayer()
	{
		Round(EGameType.eRecord);
		int n = Reach<PlatformTower>();
		Jump();
		// The touch is held from the double jump, so the player is charging as it lands on the
		// crane.
		Host.Press("MainCamera/TouchArea");        // held from the double jump into a charge on the crane
		LandOn(Top(n), -0.4f, 0.5f);
		// Standing 0.4 left of centre for 0.5 s tilts the crane 5 to 20 degrees without toppling
		// it. A full second topples it.
		Assert.InRange(Find(Top(n)).transform.eulerAngles.z, 5f, 20f);
		Assert.False(Manager.bCrainDestroy);
		LandOn(Top(n), -0.4f, 1f);
		Assert.True(Manager.bCrainDestroy);
		Assert.True(Find(Course + n).GetComponent<PlatformTower>().Destroy);

		List<GameObject> coins = new List<GameObject>();
		foreach (Transform t in Find(Course + n).transform) if (t.gameObject.tag == "Gold5") coins.Add(t.gameObject);
		Host.Touch(PathOf(Player), PathOf(coins[0]));
		Assert.Equal(5, Data.Gold);
		// Exactly one coin tagged Gold5 drops, and it is worth 5 gold.
		Assert.Single(coins);
	}

	// ---- 25 helicopters ----

	[Fact]
	public void AHelicopterHitFallsAndPays10Coins()
	{
		Round(EGameType.eRecord);
		GameObject heli = null;
		for (int i = 0; i < 40 && (heli = Host.Find("HelicopterManager(Clone)")) == null; i++) Hop(0);
		Jump();
		Host.Land(PathOf(Player), "HelicopterManager(Clone)");
		Host.Wait(1.5f);
		// 1.5 s after it is hit, the helicopter has fallen to local y -9. It has hidden its
		// MainObject, takes no further landing and has paid 10 gold.
		Assert.Equal(-9f, heli.transform.localPosition.y, 1);
		Assert.False(Active("HelicopterManager(Clone)/MainObject"));
		Assert.False(Host.Land(PathOf(Player), "HelicopterManager(Clone)"));
		Assert.Equal(10, Data.Gold);
	}

	// ---- the rules these rest on ----

	[Fact]
	public void TheChargeStopsAtTheLimitAndAnUpgradeRaisesItForGood()
	{
		Round(EGameType.eRecord);
		// The charge limit starts at 60. JumpGaugeUp raises it to 70, and after the reboot the
		// limit is still 70, so the upgrade was saved.
		Assert.Equal(60f, CappedJump());
		Manager.JumpGaugeUp();
		Assert.Equal(70f, CappedJump());
		Host.Boot(DataFolder, 1);
		Round(EGameType.eRecord);
		Assert.Equal(70f, CappedJump());
	}

	[Fact]
	public void GameOverEndsTheRoundOnceHoweverOftenCalled()
	{
		Round(EGameType.eRecord);
		Hop(1, 2);
		Fall();
		// GameOver is called twice after Fall has already ended the round. The record of 2 is
		// still saved once, and the NEW_RECORD board shows.
		Manager.GameOver();
		Manager.GameOver();
		Host.Wait(3);
		Assert.False(Manager.IsPlaying);
		Assert.Equal(2, Data.MaxDistance);
		Assert.True(Active("PlayButtonAnimScript/NEW_RECORD"));
		Assert.False(Active("PlayButtonAnimScript/RECORD"));
	}

	[Fact]
	public void HealthIsFivePlusTheWornCostume()
	{
		Host.Load("Splash");
		// Owning and wearing costume 3 gives 5 + 3 = 8 health. Two hops spend 2, leaving 6, and
		// meat fills health back to 8.
		Data.SetCloth(3, true);
		Data.MaskNum = 3;
		Round(EGameType.eArcade);
		Assert.Equal("8", Text(Hud + "Health/Text"));
		Hop(0, 0);
		Assert.Equal(6, Manager.HealthCount);
		Jump();
		Host.Touch(PathOf(Player), Course + "0/Meet");
		Assert.Equal("8", Text(Hud + "Health/Text"));
	}
}
