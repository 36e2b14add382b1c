/*
 * Tests the popups that open around a JUMP round: the review prompt after a venue, the how-to-play
 * screen and its tutorial, the seasonal event board, and the promotion after game over. Round runs
 * the title, overwrites the save's first-run flags, loads JUMP and lands the player on platform 0.
 * Restart reboots on the same data folder, so a test can check what was saved. VenueClosed and
 * CaughtOnABuilding are steps the tests share, and CaughtOnABuilding also asserts that the round
 * ended. All timing is simulated through Host.Wait, so each wait sets how far the scene runs
 * before the next check.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
	const string Player = "MINIGAME_JUMP_PLAYER_SCRIPT", Course = "MINIGAME_JUMP_MANAGER/Course/";

	// A round in JUMP past the prologue; howToPlay 0 is a first run, with its tutorial.
	static void Round(int howToPlay = 1)
	{
		// The title runs first so that the flags set next are written over whatever the title
		// loaded from the save.
		Host.Load("Splash");
		Host.Wait(8);
		DataManager.SharedInstance.Intro = 1;
		// With HowToPlay at 0, JUMP opens the how-to-play screen at the start of the round.
		DataManager.SharedInstance.HowToPlay = howToPlay;
		Host.Load("JUMP");
		Host.Wait(1);
		Host.Land(Player, Course + "0");
	}

	static void Restart(string dataFolder)
	{
		// Only saved state survives the reboot, and Round then sets Intro and HowToPlay to 1
		// again.
		Host.Boot(dataFolder, 1);
		Round();
	}

	// Lands on the first venue (platform 5) and leaves it with the back key, whatever it is.
	static void VenueClosed()
	{
		// Host.Land puts the player straight onto platform 5 without the jumps in between.
		Host.Land(Player, Course + "5");
		Host.Wait(1);
		Host.Key(KeyCode.Escape);
		// The two seconds give time for any review prompt to appear.
		Host.Wait(2);
	}

	// Stays on the first building ahead until its police end the round.
	static void CaughtOnABuilding()
	{
		// Children are checked in transform order, and the start platform "0" is skipped. If no
		// child has a PlatformBuilding, nothing is landed on and the assert below fails.
		foreach (Transform t in Find("MINIGAME_JUMP_MANAGER/Course").transform)
			if (t.name != "0" && t.GetComponent<PlatformBuilding>() != null)
			{
				Host.Land(Player, Course + t.name);
				break;
			}
		Host.Wait(10);
		Assert.False(MINIGAME_JUMP_MANAGER.inst.IsPlaying);
	}

	[Fact]
	public void ReviewIsAskedAfterAVenueOnceAndSaved()
	{
		Round();
		VenueClosed();
		// The prompt shows on the first venue exit, and Review is already 1 before the prompt is
		// answered.
		Assert.True(Active("MainCamera/ReviewManager/MainObject"));
		Assert.Equal(1, DataManager.SharedInstance.Review);
		Host.Tap("MainCamera/ReviewManager/MainObject/EXIT");
		Host.Wait(1);
		Assert.False(Active("MainCamera/ReviewManager/MainObject"));

		Restart(DataFolder);
		// After the reboot Review is still 1, so the next venue exit shows no prompt and the round
		// goes on.
		Assert.Equal(1, DataManager.SharedInstance.Review);
		VenueClosed();
		Assert.False(Active("MainCamera/ReviewManager/MainObject"));
		Assert.True(MINIGAME_JUMP_MANAGER.inst.IsPlaying);
	}

	[Fact]
	public void FirstCloseOfHowToPlayStartsTheTutorialWhichWalksItsThreeJumps()
	{
		const string next = "MainCamera/TutoManager/MainObject/NEXT";
		Round(0);
		Rigidbody2D body = Find(Player).GetComponent<Rigidbody2D>();
		MINIGAME_JUMP_PLAYER_SCRIPT player = Find(Player).GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT>();
		Assert.True(Active("OptionManager/Howtoplay"));
		Host.Tap("OptionManager/Howtoplay/EXIT");
		Host.Wait(1);
		// Closing how-to-play on a first round opens the tutorial, which is driven by its NEXT
		// button.
		Assert.True(Active(next));
		// The player's own touches are ignored meanwhile.
		Host.Press("MainCamera/TouchArea");
		Host.Wait(0.5f);
		Host.Release("MainCamera/TouchArea");
		Assert.Equal("eNone", player.PlayerState);

		// A short jump, a long one, then a double jump held mid-air until NEXT.
		Host.Tap(next);
		Host.Wait(1);
		// The vertical velocity one second after the first NEXT is the short jump's launch speed.
		float shortJump = body.velocity.y;
		// Landing on platform 0 again resets the player between tutorial steps.
		Host.Land(Player, Course + "0");
		Host.Wait(3);
		Host.Tap(next);
		Host.Wait(2);
		Assert.True(body.velocity.y > shortJump && shortJump > 0, "short " + shortJump + ", long " + body.velocity.y);
		Host.Land(Player, Course + "0");
		Host.Wait(4.5f);
		Host.Tap(next);
		Host.Wait(1.5f);
		// A time scale of 0 means the tutorial has paused the game in mid-air until NEXT is tapped
		// again, and that tap makes the double jump.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active(next));
		Host.Tap(next);
		Host.Wait(1);
		Assert.Equal("eDoubleJumping", player.PlayerState);
		Host.Land(Player, Course + "0");
		Host.Wait(1.5f);
		Assert.True(Active(next + "/Continue"));
		Host.Tap(next);
		Assert.False(Active("MainCamera/TutoManager/MainObject"));
		// The last NEXT closes the tutorial popup and clears the manager's tutorial flag.
		Assert.False(MINIGAME_JUMP_MANAGER.inst._tutomanager._tutorial);

		// Seen and saved: the next start goes straight to play.
		Host.Boot(DataFolder, 1);
		Host.Load("Splash");
		Host.Wait(8);
		// After the reboot HowToPlay reads 1, so finishing the tutorial was saved.
		Assert.Equal(1, DataManager.SharedInstance.HowToPlay);
	}

	[Fact]
	public void HowToPlayClosedOnTheTitleLeavesTheTutorialToTheFirstRound()
	{
		Host.Load("Splash");
		Host.Wait(8);
		Host.Tap("SplashManager/HowToPlay");
		Host.Wait(1);
		Host.Tap("OptionManager/Howtoplay/EXIT");
		Host.Wait(1);
		// Closing how-to-play from the title leaves HowToPlay at 0, so the screen opens again at
		// the start of the first round.
		Assert.Equal(0, DataManager.SharedInstance.HowToPlay);
		DataManager.SharedInstance.Intro = 1;
		Host.Load("JUMP");
		Host.Wait(1);
		Assert.True(Active("OptionManager/Howtoplay"));
	}

	[Fact]
	public void SeasonalEventBoardStaysShutOutsideItsDates()
	{
		Round();
		Host.Wait(2);
		// The event board and its Black backdrop both stay inactive when the round starts outside
		// the event's dates.
		Assert.False(Active("MainCamera/EventManager/MainObject"));
		Assert.False(Active("MainCamera/EventManager/Black"));
	}

	[Fact]
	public void TheBackKeyClosesTheEventBoardAndLeavesTheRoundPlaying()
	{
		Round();
		// RequireReceiver makes SendMessage log an error if no component on EventManager handles
		// EventBoardOn.
		Find("MainCamera/EventManager").SendMessage("EventBoardOn", null, SendMessageOptions.RequireReceiver);     // as in its dates
		Host.Wait(0.5f);
		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.False(Active("MainCamera/EventManager/MainObject"));
		Assert.False(Active("OptionManager/Pause"));
		// The back key closes only the board: the pause menu stays shut and time runs at normal
		// speed.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PromotionAfterGameOverLinksToTheStoreOrCloses()
	{
		Round();
		// The log is captured before the round ends, and the same writer keeps collecting after
		// Restart, which is why the check at the end can still read it.
		StringWriter log = CaptureLog();
		CaughtOnABuilding();
		Assert.True(Active("MainCamera/DDUNGADManager/MainObject"));
		Host.Tap("MainCamera/DDUNGADManager/MainObject/EXIT");
		Assert.False(Active("MainCamera/DDUNGADManager/MainObject"));
		Assert.Contains("Admob: banner on", log.ToString());
		// Closing with EXIT turns the banner on and makes no store request.
		Assert.DoesNotContain("com.zenlalix.ddung", log.ToString());

		Restart(DataFolder);
		CaughtOnABuilding();
		// In the second round the popup's Button sends the store request, and the popup closes as
		// well.
		Host.Tap("MainCamera/DDUNGADManager/MainObject/Button");
		Assert.Contains("market://details?id=com.zenlalix.ddung", log.ToString());
		Assert.False(Active("MainCamera/DDUNGADManager/MainObject"));
	}
}
