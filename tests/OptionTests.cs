/*
 * Drives the title's options, back key, pause, prologue and more-apps panels as a player would. It
 * checks volumes, scene changes, time scale, the quit and store log lines, and the one-time
 * install reward. Each test reaches the title through Title, which loads Splash and waits eight
 * seconds, then taps OptionManager objects. Log checks search the text captured by CaptureLog for
 * the engine's Application.Quit and Application.OpenURL lines.
 */
using UnityEngine;
using Xunit;

public class OptionTests : GameTest
{
	static void Title()
	{
		Host.Load("Splash");
		Host.Wait(8);
	}

	static void OpenOptions()
	{
		Host.Tap("SplashManager/Option");
		Host.Wait(0.5f);
	}

	[Fact]
	public void VolumeBarsSetTheVolumesWhichLastIntoTheNextScene()
	{
		Title();
		OpenOptions();
		// Bar values are checked exactly after the move to Prologue: 0.25 on the music source and
		// 0.5 on the manager's own effect source, so both must survive the scene load.
		Host.Scroll("OptionManager/MainObject/BGM", 0.25f);
		Host.Scroll("OptionManager/MainObject/EFFECT", 0.5f);
		Host.Tap("OptionManager/MainObject/EXIT");
		Host.Wait(0.5f);
		Host.Tap("SplashManager/StartButton_Record");
		Host.Wait(2);

		Assert.Equal("Prologue", Application.loadedLevelName);
		Assert.Equal(0.25f, AudioManager.inst.BGMAudio.volume);
		Assert.Equal(0.5f, AudioManager.inst.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void BackKeyClosesTheOptionsThenAsksToExit()
	{
		Title();
		System.IO.StringWriter log = CaptureLog();
		OpenOptions();
		// The first back only closes the options and must not raise the exit prompt; only a back
		// with nothing open asks to exit.
		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.False(Active("OptionManager/MainObject"));
		Assert.False(Active("OptionManager/EXIT"));

		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.True(Active("OptionManager/EXIT"));
		Host.Tap("OptionManager/EXIT/No");
		Host.Wait(0.5f);
		Assert.False(Active("OptionManager/EXIT"));
		// No must close the prompt without quitting.
		Assert.DoesNotContain("Application.Quit", log.ToString());

		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Host.Tap("OptionManager/EXIT/Yes");
		// Checked with no wait, so Yes must log the quit within the tap.
		Assert.Contains("Application.Quit", log.ToString());
	}

	[Fact]
	public void GoingToTheBackgroundPausesAndAQuickReturnResumes()
	{
		Title();
		// A 0.1 s absence: the pause panel shows and time stops, and Resume alone clears both.
		Host.Pause();
		Host.Wait(0.1f);
		Assert.True(Active("OptionManager/Pause"));
		Assert.Equal(0f, Time.timeScale);
		Host.Resume();
		Host.Wait(0.1f);
		Assert.False(Active("OptionManager/Pause"));
		Assert.Equal(1f, Time.timeScale);

		// Away for longer, the pause stays until the player taps it.
		Host.Pause();
		Host.Wait(2);
		Host.Resume();
		Assert.True(Active("OptionManager/Pause"));
		// Checked without a wait, so the tap must hide the panel and restore time at once.
		Host.Tap("OptionManager/Pause");
		Assert.False(Active("OptionManager/Pause"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PrologueButtonReplaysThePrologue()
	{
		Title();
		OpenOptions();
		Host.Tap("OptionManager/MainObject/PrologueButton");
		Host.Wait(1);
		Assert.Equal("Prologue", Application.loadedLevelName);
		// Opening the prologue from the options must leave no pause behind and close the options
		// panel.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("OptionManager/MainObject"));
	}

	[Fact]
	public void BackFromTheStoreOnTheTitleWithTheAppInstalledPaysOnce()
	{
		Title();
		Host.Tap("SplashManager/Moreapps");
		Host.Wait(0.5f);
		Host.Tap("OptionManager/Moreapps/Button");
		// Marks the app installed. The pause and resume stand for the return from the store, and
		// that return alone must pay 777 and set MoreappsDDUNG.
		AppJumpManager.InstallApplication("com.zenlalix.ddung");
		Host.Pause();
		Host.Resume();
		Assert.Equal(777, DataManager.SharedInstance.Gold);
		Assert.Equal(1, DataManager.SharedInstance.MoreappsDDUNG);
		// With the flag set, a second tap must not pay again.
		Host.Tap("OptionManager/Moreapps/Button");
		Assert.Equal(777, DataManager.SharedInstance.Gold);
	}

	[Fact]
	public void MoreAppsOpensTheStoreThenPaysOnceWhenInstalled()
	{
		const string duck = "com.zenlalix.jumpyflyingduck";
		Title();
		System.IO.StringWriter log = CaptureLog();
		Host.Tap("SplashManager/Moreapps");
		Host.Wait(0.5f);
		Host.Tap("OptionManager/Moreapps/Button3");
		// Not installed yet: the tap opens the store page for the package id and pays nothing.
		Assert.Contains("Application.OpenURL: market://details?id=" + duck, log.ToString());
		Assert.Equal(0, DataManager.SharedInstance.Gold);

		AppJumpManager.InstallApplication(duck);
		Host.Tap("OptionManager/Moreapps/Button3");
		Assert.Equal(777, DataManager.SharedInstance.Gold);
		// Once paid, the button hides.
		Assert.False(Active("OptionManager/Moreapps/Button3"));

		// After a restart the button is back, but the saved reward is not paid again.
		Host.Boot(DataFolder, 1);
		// Installed again after the boot, so the tap takes the installed path; the unchanged 777
		// shows that the saved flag blocks a second payment.
		AppJumpManager.InstallApplication(duck);
		Title();
		Host.Tap("SplashManager/Moreapps");
		Host.Wait(0.5f);
		Host.Tap("OptionManager/Moreapps/Button3");
		Assert.Equal(777, DataManager.SharedInstance.Gold);
	}
}
