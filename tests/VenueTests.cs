using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A record round past the first-run tutorial. The player lands on the buildings along the course
/// until the venue asked for is laid, then on that venue, which opens it as in play.
/// </summary>
static class VenueRound
{
	public const string Player = "MINIGAME_JUMP_PLAYER_SCRIPT";
	const string Course = "MINIGAME_JUMP_MANAGER/Course/";
	static DataManager Data { get { return DataManager.SharedInstance; } }

	public static void Start(Action<DataManager> set = null)
	{
		Host.Load("Splash");
		Data.GameType = EGameType.eRecord;
		Data.Intro = 1; Data.HowToPlay = 1; Data.Review = 1;
		if (set != null) set(Data);
		Host.Load("JUMP");
	}

	public static void ToVenue(string tag)
	{
		for (int k = 1; ; k++)
		{
			GameObject g = Host.Find(Course + k);
			if (g.tag == tag) { Host.Land(Player, Course + k); Host.Wait(2); return; }
			if (k % 5 != 0 && g.GetComponent<PlatformBuilding>() != null) Host.Land(Player, Course + k);
		}
	}

	// The seed whose first draw of Random.Range(0, max) is `roll`: set just before the game draws.
	public static int SeedFor(int max, int roll, int nth = 0)
	{
		for (int s = 0; ; s++)
		{
			UnityEngine.Random.seed = s;
			if (UnityEngine.Random.Range(0, max) == roll && nth-- == 0) return s;
		}
	}

	// What the cloud save (the player is signed in) holds now.
	public static DataManager Saved(string folder)
	{
		DataManager d = ScriptableObject.CreateInstance<DataManager>();
		d.Parse(File.ReadAllText(Path.Combine(folder, "savedgames", "savedata.bin")));
		return d;
	}
}

public class VenueTests : GameTest
{
	static MINIGAME_JUMP_MANAGER Jump { get { return MINIGAME_JUMP_MANAGER.inst; } }
	static DataManager Data { get { return DataManager.SharedInstance; } }
	const string Slot = "MainCamera/SlotManager/MainObject/", Training = "MainCamera/TrainingManager/MainObject/", Training2 = "MainCamera/Training2Manager/MainObject/";

	static void Closed(string popup)
	{
		Host.Tap(popup + "EXIT");
		Host.Wait(1);
		Assert.False(Active(popup.TrimEnd('/')));
		Assert.True(Jump.IsPlaying);
	}

	[Fact]
	public void ShopRefillsHealthForFiveAndRaisesTheJumpGaugeForFiveHundredUpTo120()
	{
		VenueRound.Start(d => { d.Gold = 1005; d.JumpForceLimite = 110; });
		Jump.HealthCount = 1;
		VenueRound.ToVenue("Shop");
		Assert.True(Active("MainCamera/ShopManager/MainObject"));

		Host.Tap("MainCamera/ShopManager/MainObject/BuyItem/Health");
		Assert.Equal(1000, Data.Gold);
		Assert.Equal(5, Jump.HealthCount);
		Host.Tap("MainCamera/ShopManager/MainObject/BuyItem/JumpGauge");
		Host.Tap("MainCamera/ShopManager/MainObject/BuyItem/JumpGauge");
		Assert.Equal(500, Data.Gold);
		DataManager saved = VenueRound.Saved(DataFolder);
		Assert.Equal(120, saved.JumpForceLimite);
		Assert.Equal(500, saved.Gold);
		Closed("MainCamera/ShopManager/MainObject/");
	}

	// Press, the roll the spin is to draw, release; the reels run out.
	static void Spin(int roll, int nth = 0)
	{
		Host.Press(Slot + "SPIN/SPIN_BUTTON");
		UnityEngine.Random.seed = VenueRound.SeedFor(10000, roll, nth);
		Host.Release(Slot + "SPIN/SPIN_BUTTON");
		Host.Wait(5);
	}

	static void ReelsShow(int symbol)
	{
		for (int r = 0; r < 3; r++)
			Assert.Equal(0f, Find(Slot + "SPIN/Slot" + r + "/OBJECT/" + symbol).transform.localPosition.y, 2);
	}

	[Fact]
	public void SlotSpinsOnceAnOpenPaysTheMatchAndAnAdGivesOneMoreSpin()
	{
		VenueRound.Start();
		Jump.HealthCount = 1;
		VenueRound.ToVenue("Slot");
		Spin(7000, 1);      // the second seed that draws 7000 also draws the ad offer
		ReelsShow(3);
		Assert.Equal(50, Data.Gold);
		Assert.True(Active(Slot + "SPIN/SPIN_BUTTON/GameOverTEXT"));
		Spin(7000);
		Assert.Equal(50, Data.Gold);

		Assert.True(Active(Slot + "ShowAd"));
		StringWriter log = CaptureLog();
		Host.Tap(Slot + "ShowAd");
		Host.Wait(3);
		Assert.Single(log.ToString().Split('\n'), l => l.Contains("ad shown"));
		Spin(9000);
		ReelsShow(4);
		Assert.Equal(5, Jump.HealthCount);
		Jump.HealthCount = 1;
		Spin(9000);
		Assert.Equal(1, Jump.HealthCount);
		Closed(Slot);
	}

	// The reward on show (a coin sign or the meat) is what was paid: 1 health left before.
	static void PaidAsShown(string panel)
	{
		if (Active(panel + "Meat"))
			Assert.Equal(5, Jump.HealthCount);
		else
			Assert.Equal(Find(panel + "Gold/TEXT").GetComponent<tk2dSprite>().sprite, Data.Gold.ToString());
	}

	[Fact]
	public void TrainingSwipeCutsAndPaysTheRewardShown()
	{
		VenueRound.Start();
		Jump.HealthCount = 1;
		VenueRound.ToVenue("Training");
		Assert.True(Active(Training));
		Host.Drag(Training + "Down", Training + "Up", 0.3f);
		Host.Wait(1.1f);
		Assert.False(Active(Training + "Scarecrow/UP"));
		Host.Wait(0.3f);
		PaidAsShown(Training + "Scarecrow/");
		Host.Wait(1);
		Closed(Training);
	}

	// The course's training venue opens one of three by a draw (2: the flies); this draws `type`.
	static void OpenTraining(int type)
	{
		UnityEngine.Random.seed = VenueRound.SeedFor(3, type);
		Jump.TrainingOpen();
		Host.Wait(1);
	}

	// The three flies of an open, cut one by one with the marker the held pointer carries.
	static void CutFlies(int count)
	{
		for (int i = 0; i < count; i++)
		{
			int flies = Find(Training2 + "Container").transform.childCount;
			Host.PointerDown(Training2 + "Container/Fly(Clone)");
			Host.Touch(Training2 + "Marker", Training2 + "Container/Fly(Clone)");
			Host.PointerUp();
			Host.Wait(0.3f);
			Assert.Equal(flies - 1, Find(Training2 + "Container").transform.childCount);
		}
	}

	[Fact]
	public void Training2PaysWhenTheLastFlyIsCut()
	{
		VenueRound.Start();
		Jump.HealthCount = 1;
		OpenTraining(2);
		CutFlies(2);
		Host.Wait(1);
		Assert.Equal(0, Data.Gold);
		Assert.Equal(1, Jump.HealthCount);
		CutFlies(1);
		Host.Wait(0.4f);
		PaidAsShown(Training2);
		Host.Wait(1.5f);
		Closed(Training2);
	}

	[Fact]
	public void Training2AdReplaysTheRoundOnceTheAdHasPlayed()
	{
		VenueRound.Start();
		Jump.HealthCount = 1;
		OpenTraining(2);
		CutFlies(3);
		Host.Wait(0.5f);
		UnityEngine.Random.seed = VenueRound.SeedFor(10, 0);      // the replay is offered
		Host.Wait(2);
		StringWriter log = CaptureLog();
		Host.Tap(Training2 + "ShowAd");
		Host.Wait(1);
		Assert.DoesNotContain("ad completed", log.ToString());
		Host.Wait(2);
		Data.Gold = 0;
		Jump.HealthCount = 1;
		CutFlies(3);
		Host.Wait(0.4f);
		PaidAsShown(Training2);
		Host.Wait(1.5f);
		Closed(Training2);
	}

	[Fact]
	public void CollectionRewardKeepsANewItemAndSellsAnOwnedOneForThree()
	{
		VenueRound.Start();
		VenueRound.ToVenue("CollectionTower");
		Transform item = Find("MainCamera/CollectionRewardManager/MainObject/GetReward").transform.GetChild(5);
		string[] name = item.name.Replace("(Clone)", "").Split('_');
		int num = int.Parse(name[0]) * 15 + int.Parse(name[1]) - 1;
		Host.Tap("MainCamera/CollectionRewardManager/MainObject/KEEP");
		Host.Wait(1);
		Assert.True(VenueRound.Saved(DataFolder).GetCollection(num));
		Assert.True(Jump.IsPlaying);

		Host.Boot(DataFolder, 1);
		VenueRound.Start(d => { for (int i = 0; i < 90; i++) d.SetCollection(i, true); });
		VenueRound.ToVenue("CollectionTower");
		Assert.False(Active("MainCamera/CollectionRewardManager/MainObject/KEEP"));
		Host.Tap("MainCamera/CollectionRewardManager/MainObject/SELL");
		Host.Wait(1);
		Assert.Equal(3, Data.Gold);
		Assert.False(Active("MainCamera/CollectionRewardManager/MainObject"));
	}

	// Slot weights 0, 3500, 3000, 1000, 2500 over rolls 0..9999: the rolls either side of each
	// band's edge stop all three reels on its symbol and pay it (1 coin never comes up).
	[Theory]
	[InlineData(0, 1, 5, 1)]
	[InlineData(3499, 1, 5, 1)]
	[InlineData(3500, 2, 10, 1)]
	[InlineData(6499, 2, 10, 1)]
	[InlineData(6500, 3, 50, 1)]
	[InlineData(7499, 3, 50, 1)]
	[InlineData(7500, 4, 0, 5)]
	public void SlotRollsFallInTheirWeightBands(int roll, int symbol, int gold, int health)
	{
		VenueRound.Start();
		Jump.HealthCount = 1;
		VenueRound.ToVenue("Slot");
		Spin(roll);
		ReelsShow(symbol);
		Assert.Equal(gold, Data.Gold);
		Assert.Equal(health, Jump.HealthCount);
	}

	// Both trainings weigh 0, 3500, 3500, 3000 (1, 3, 5 coins, meat) over rolls 0..9999: each
	// band edge's rolls either side pay their band (1 coin never comes up); 1 health left before.
	public static TheoryData<int, int, int> TrainingBands = new TheoryData<int, int, int>
	{
		{ 0, 3, 1 }, { 3499, 3, 1 }, { 3500, 5, 1 }, { 6999, 5, 1 }, { 7000, 0, 5 },
	};

	[Theory]
	[MemberData(nameof(TrainingBands))]
	public void TrainingRollsFallInTheirWeightBands(int roll, int gold, int health)
	{
		VenueRound.Start();
		Jump.HealthCount = 1;
		OpenTraining(0);
		Host.Drag(Training + "Down", Training + "Up", 0.3f);
		Host.Wait(0.9f);
		UnityEngine.Random.seed = VenueRound.SeedFor(10000, roll);
		Host.Wait(0.5f);
		Assert.Equal(gold, Data.Gold);
		Assert.Equal(health, Jump.HealthCount);
	}

	[Theory]
	[MemberData(nameof(TrainingBands))]
	public void Training2RollsFallInTheirWeightBands(int roll, int gold, int health)
	{
		VenueRound.Start();
		Jump.HealthCount = 1;
		OpenTraining(2);
		CutFlies(3);
		UnityEngine.Random.seed = VenueRound.SeedFor(10000, roll);
		Host.Wait(0.5f);
		Assert.Equal(gold, Data.Gold);
		Assert.Equal(health, Jump.HealthCount);
	}
}
