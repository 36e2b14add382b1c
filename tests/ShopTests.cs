using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	const string Gold = "MainCamera/BuyGoldManager/MainObject/";
	const string Costume = "MainCamera/CostumeManager/MainObject/BuyCostume/Main/";
	const string Player = "MINIGAME_JUMP_PLAYER_SCRIPT";

	// A round in JUMP past the first-run screens, with this much gold.
	static void Round(int gold)
	{
		Host.Load("Splash");
		Host.Wait(8);
		DataManager.SharedInstance.Intro = 1;
		DataManager.SharedInstance.HowToPlay = 1;
		DataManager.SharedInstance.Gold = gold;
		Host.Load("JUMP");
		Host.Wait(2);
	}

	// The number the HUD shows for Coin or Health.
	static string Hud(string what)
	{
		string line = Screen("MINIGAME_JUMP_MANAGER/HUD/" + what + "/Text");
		int at = line.IndexOf("text=\"") + 6;
		return at < 6 ? "" : line.Substring(at, line.IndexOf('"', at) - at);
	}

	// The street sign opens the costume shop; the arrow goes on to costume 1 (300 gold).
	static void BrowseToCostumeOne()
	{
		Host.Tap("ClothManager/Cloth");
		Host.Wait(0.5f);
		Host.Tap(Costume + "Arrow_RIGHT");
	}

	// With less than 300 gold, buying costume 1 opens the gold shop.
	static void OpenGoldShop()
	{
		BrowseToCostumeOne();
		Host.Tap(Costume + "INAPP");
		Host.Wait(0.5f);
	}

	[Fact]
	public void GoldShopPaysTenForAnAdAndTwoThousandOnlyForAPaidPurchase()
	{
		Round(0);
		StringWriter log = CaptureLog();
		OpenGoldShop();
		// The free-gold offer comes with some opens only: close and open again until it shows.
		for (int i = 0; i < 20 && !Active(Gold + "FreeGold"); i++)
		{
			Host.Tap(Gold + "EXIT");
			Host.Wait(0.5f);
			Host.Tap(Costume + "INAPP");
			Host.Wait(0.5f);
		}
		Host.Tap(Gold + "FreeGold");
		Host.Wait(3);
		Assert.Equal(10, DataManager.SharedInstance.Gold);
		Assert.Equal("10", Hud("Coin"));

		// The no-ads purchase is its own product: unpaid nothing changes, paid its button goes.
		Host.Tap(Gold + "NoAd");
		Host.Wait(1);
		Assert.Contains("purchase of com.zenlalix.jumpy_0 not paid", log.ToString());
		Assert.True(Active(Gold + "NoAd"));
		Assert.True(GoogleIAB.PayPendingPurchase());
		Host.Wait(1);
		Assert.False(Active(Gold + "NoAd"));

		int before = DataManager.SharedInstance.Gold;
		Host.Tap(Gold + "BuyGold");
		Host.Wait(1);
		Assert.Contains("purchase of com.zenlalix.jumpy_1 not paid", log.ToString());
		Assert.Equal(before, DataManager.SharedInstance.Gold);
		Assert.True(GoogleIAB.PayPendingPurchase());
		Host.Wait(1);
		Assert.Equal(before + 2000, DataManager.SharedInstance.Gold);
		Assert.Equal((before + 2000).ToString(), Hud("Coin"));
	}

	[Fact]
	public void CostumeShortOfGoldOpensTheGoldShopAndOneBoughtWithGoldIsWornAndSaved()
	{
		Round(300);
		BrowseToCostumeOne();
		Host.Tap(Costume + "Arrow_RIGHT");
		Host.Tap(Costume + "INAPP");
		Host.Wait(1);
		Assert.True(Active(Gold + "EXIT"));
		Assert.Equal(300, DataManager.SharedInstance.Gold);
		Host.Tap(Gold + "EXIT");
		Host.Wait(0.5f);

		// Costume 1 costs just the 300 gold there is: bought, worn, with 6 health.
		Host.Tap(Costume + "Arrow_LEFT");
		Host.Tap(Costume + "INAPP");
		Host.Wait(1);
		Assert.Equal(0, DataManager.SharedInstance.Gold);
		Assert.True(Active(Costume + "EQUIP"));
		Assert.Contains("clip=MASK1LAND", Screen(Player + "/MASK"));
		Assert.Equal(6, MINIGAME_JUMP_MANAGER.inst.HealthCount);

		Host.Boot(DataFolder, 1);
		Host.Load("Splash");
		Host.Wait(8);
		Host.Load("JUMP");
		Host.Wait(2);
		Assert.Equal(0, DataManager.SharedInstance.Gold);
		Assert.True(DataManager.SharedInstance.GetCloth(1));
		Host.Land(Player, "MINIGAME_JUMP_MANAGER/Course/0");
		Assert.Contains("clip=MASK1LAND", Screen(Player + "/MASK"));
		Assert.Equal("6", Hud("Health"));
	}

	// Rules of owned costumes, from a save that owns costume 1 (bought earlier).
	static void OwnsCostumeOne(int worn)
	{
		Host.Load("Splash");
		Host.Wait(8);
		DataManager.SharedInstance.Intro = 1;
		DataManager.SharedInstance.HowToPlay = 1;
		DataManager.SharedInstance.SetCloth(1, true);
		DataManager.SharedInstance.MaskNum = worn;
		Host.Load("JUMP");
		Host.Wait(2);
		Host.Tap("ClothManager/Cloth");
		Host.Wait(0.5f);
	}

	[Fact]
	public void PuttingOnAnOwnedCostumeShowsItsHealthAtOnce()
	{
		OwnsCostumeOne(0);
		Host.Tap(Costume + "Arrow_RIGHT");
		Host.Tap(Costume + "EQUIP");
		Assert.Contains("clip=MASK1LAND", Screen(Player + "/MASK"));
		Assert.Equal("6", Hud("Health"));
	}

	[Fact]
	public void TheStartCostumeStaysOwnedWhileAnotherIsWorn()
	{
		OwnsCostumeOne(1);
		Host.Tap(Costume + "Arrow_LEFT");
		Assert.False(Active(Costume + "INAPP"), "the start costume is for sale again");
		Host.Tap(Costume + "EQUIP");
		Assert.Equal(0, DataManager.SharedInstance.MaskNum);
	}
}
