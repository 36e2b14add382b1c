/*
 * Tests which save the title loads, and where the mode buttons lead. TwoSaves encodes two
 * different saves, reboots, then writes one as the cloud file in the data folder and the other to
 * PlayerPrefs. TitleShown runs the title and checks in the Host.Show text that its buttons are
 * fully shown. When signed in, the cloud save is used. Setting GAME_NO_SIGNIN makes the title use
 * the PlayerPrefs save instead. The loaded save's Intro then decides whether Record opens the
 * prologue first.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	// A cloud save of 1234 gold past the prologue, and a local one of 55 gold before it.
	void TwoSaves()
	{
		DataManager.SharedInstance.Gold = 1234;
		DataManager.SharedInstance.Intro = 1;
		// Encode captures the values set so far, so the two saves differ in Gold and in Intro.
		string cloud = DataManager.SharedInstance.Encode();
		DataManager.SharedInstance.Gold = 55;
		DataManager.SharedInstance.Intro = 0;
		string local = DataManager.SharedInstance.Encode();
		// The reboot comes before the files are written, so the next title load finds both saves.
		Host.Boot(DataFolder, 1);
		Directory.CreateDirectory(Path.Combine(DataFolder, "savedgames"));
		File.WriteAllText(Path.Combine(DataFolder, "savedgames", "savedata.bin"), cloud);
		PlayerPrefs.SetString("Data", local);
	}

	static void TitleShown()
	{
		Host.Load("Splash");
		Host.Wait(8);
		string screen = Host.Show();
		foreach (string button in new[] { "StartButton_Record: sprite=button_record", "StartButton_Arcade: sprite=button_arcade",
			"Ranking: sprite=button_ranking", "Option: sprite=button_option", "Moreapps: sprite=english_more_apps" })
			Assert.Contains("SplashManager/" + button + " alpha=1 ", screen);
		Assert.Contains("CloudManager/0(Clone): sprite=bg0", screen);
	}

	[Fact]
	public void SignedInLoadsTheCloudSaveAndArcadeGoesOnToJump()
	{
		TwoSaves();
		TitleShown();
		Assert.Equal(1234, DataManager.SharedInstance.Gold);

		Host.Tap("SplashManager/StartButton_Arcade");
		Host.Wait(1);
		Assert.Equal(EGameType.eArcade, DataManager.SharedInstance.GameType);
		Assert.Equal("JUMP", Application.loadedLevelName);
	}

	[Fact]
	public void RefusedSignInLoadsPlayerPrefsAndRecordGoesToThePrologueFirst()
	{
		TwoSaves();
		// The variable is cleared in finally, so later tests sign in again.
		System.Environment.SetEnvironmentVariable("GAME_NO_SIGNIN", "1");
		try
		{
			TitleShown();
			Assert.Equal(55, DataManager.SharedInstance.Gold);

			Host.Tap("SplashManager/StartButton_Record");
			Host.Wait(1);
			Assert.Equal(EGameType.eRecord, DataManager.SharedInstance.GameType);
			// The local save has Intro 0, so Record goes to the prologue instead of JUMP.
			Assert.Equal("Prologue", Application.loadedLevelName);
		}
		finally { System.Environment.SetEnvironmentVariable("GAME_NO_SIGNIN", null); }
	}

	[Fact]
	public void ProloguePlaysThroughToJumpAndShowsSkipNextTime()
	{
		Host.Load("Splash");
		Host.Wait(8);
		Host.Load("Prologue");
		// On the first viewing the prologue has no SKIP button, and it runs on into JUMP within 25
		// seconds.
		Assert.False(Active("PrologManager/SKIP"));
		Host.Wait(25);
		Assert.Equal("JUMP", Application.loadedLevelName);

		Host.Boot(DataFolder, 1);
		Host.Load("Splash");
		Host.Wait(8);
		Host.Load("Prologue");
		// After the reboot SKIP shows, so having watched the prologue was saved.
		Assert.True(Active("PrologManager/SKIP"));
		Host.Tap("PrologManager/SKIP");
		Host.Wait(1);
		Assert.Equal("JUMP", Application.loadedLevelName);
	}
}
