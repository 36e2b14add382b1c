/*
 * Drives the arcade venue's two minigames, the brick breaker and the jail breaker, as a player
 * would, and checks what each pays and how it hands control back to the jump round. Before each
 * draw, UnityEngine.Random's seed is fixed so that the game opened and any replay offer are fixed.
 * The test then taps, presses, lands the ball and waits game time through the host.
 * ClosedBackIntoTheRound is the shared ending. The minigame is expected to hold time at 0 until
 * its EXIT is tapped, then restore timeScale 1 with the jump still running.
 */
using UnityEngine;
using Xunit;

public class ArcadeTests : GameTest
{
	static MINIGAME_JUMP_MANAGER Jump { get { return MINIGAME_JUMP_MANAGER.inst; } }
	static DataManager Data { get { return DataManager.SharedInstance; } }
	/// <summary>
	/// Panel roots of the two minigames; the tests append child names such as START, Ball or Jail
	/// to them.
	/// </summary>
	const string Brick = "MainCamera/ArcadeManager/MainObject", Jail = "MainCamera/JailBreakerManager/MainObject";

	// The arcade venue opens one of its two games by a draw; this draws the brick breaker.
	static void OpenBrickBreaker()
	{
		// Seeding here gives System.Random's sequence for that seed, not the numbers Unity's own
		// generator would draw from it, so a seeded run repeats only on this stub.
		UnityEngine.Random.seed = VenueRound.SeedFor(2, 0);
		Jump.ArcadeOpen();
		Host.Wait(1);
	}

	static void ClosedBackIntoTheRound(string panel)
	{
		// Inside a minigame the round is frozen, so EXIT must bring time back; a game that forgets
		// to unpause fails on the second timeScale check.
		Assert.Equal(0f, Time.timeScale);
		Host.Tap(panel + "/EXIT");
		Host.Wait(1);
		Assert.False(Active(panel));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Jump.IsPlaying);
	}

	[Fact]
	public void BrickBreakerBallBreaksCubesPaysGoldAndMeatAndEndsOnClearOrDrop()
	{
		VenueRound.Start();
		// Health starts at 1, so the 5 asserted after the clear can only come from the clear's
		// meat reward.
		Jump.HealthCount = 1;
		OpenBrickBreaker();
		Host.Tap(Brick + "/START");
		// Holding RIGHT for 0.2 s both moves the bar right of centre and launches the ball, which
		// must head up and to the right.
		Host.Press(Brick + "/RIGHT");
		Host.Wait(0.2f);
		Host.Release(Brick + "/RIGHT");
		Assert.True(Find(Brick + "/Bar").transform.localPosition.x > 0f);
		Vector2 v = Find(Brick + "/Ball").rigidbody2D.velocity;
		Assert.True(v.x > 0f && v.y > 0f, "ball launched up and to the right: " + v);

		// Landing the ball on cubes 0 to 11 clears the board; the 1.5 s wait lets the game over
		// come up before gold and meat are read.
		for (int i = 0; i < 12; i++)
			Host.Land(Brick + "/Ball", Brick + "/Cube/" + i);
		Host.Wait(1.5f);
		Assert.Equal(6, Data.Gold);
		Assert.Equal(5, Jump.HealthCount);
		Assert.True(Active(Brick + "/GameOver"));
		ClosedBackIntoTheRound(Brick);

		// A second game in the same round: the ball is never launched and lands on ArcadeManager,
		// a drop, and gold stays at 6.
		OpenBrickBreaker();
		Host.Tap(Brick + "/START");
		Host.Wait(0.5f);
		Assert.Equal(Vector2.zero, Find(Brick + "/Ball").rigidbody2D.velocity);     // the new ball waits for a press
		Host.Land(Brick + "/Ball", "MainCamera/ArcadeManager");
		Host.Wait(0.5f);
		Assert.True(Active(Brick + "/GameOver"));
		Assert.Equal(6, Data.Gold);
		ClosedBackIntoTheRound(Brick);
	}

	[Fact]
	public void BrickBreakerAdReplaysTheSameGameOnceWithNoSecondOffer()
	{
		VenueRound.Start();
		OpenBrickBreaker();
		Host.Tap(Brick + "/START");
		UnityEngine.Random.seed = VenueRound.SeedFor(10, 0);      // the replay is offered
		Host.Land(Brick + "/Ball", "MainCamera/ArcadeManager");
		Host.Wait(1);
		Assert.True(Active(Brick + "/ShowAd"));
		Host.Tap(Brick + "/ShowAd");
		UnityEngine.Random.seed = VenueRound.SeedFor(2, 1);       // a new draw would give the jail breaker
		Host.Wait(3);
		// Still the brick breaker after the reseed that would draw the jail breaker, so the ad
		// replays the same game instead of drawing again.
		Assert.True(Active(Brick));
		Host.Tap(Brick + "/START");
		// The same seed as the first drop, so a missing ShowAd below comes from the one-replay
		// rule, not from the draw.
		UnityEngine.Random.seed = VenueRound.SeedFor(10, 0);
		Host.Land(Brick + "/Ball", "MainCamera/ArcadeManager");
		Host.Wait(1);
		Assert.True(Active(Brick + "/GameOver"));
		Assert.False(Active(Brick + "/ShowAd"));
		ClosedBackIntoTheRound(Brick);
	}

	static void Taps(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Tap(Jail + "/Jail");
	}

	[Fact]
	public void JailBreakerFreesThePrisonerAfter48TapsForTenCoinsElseTheTimerEndsIt()
	{
		Host.Boot(DataFolder, 2);       // a course whose arcade venue draws the jail breaker
		VenueRound.Start(d => d.MaskNum = 2);      // a costume without the mask
		VenueRound.ToVenue("Arcade");
		Assert.True(Active(Jail));
		Host.Tap(Jail + "/START");
		// Forty-seven taps pay nothing and the forty-eighth pays ten, pinning the threshold
		// exactly.
		Taps(47);
		Assert.Equal(0, Data.Gold);
		Taps(1);
		Assert.Equal(10, Data.Gold);
		Host.Wait(3.5f);
		Assert.True(Active(Jail + "/GameOver"));
		ClosedBackIntoTheRound(Jail);

		// Mask 0 puts the mask on the prisoner; the game is reopened straight through the jail
		// manager, with no venue draw.
		Data.MaskNum = 0;
		Jump._JailBreakerManager.ArcadeOpen();
		Host.Wait(1);
		Assert.True(Active(Jail + "/Character/Mask"));
		Host.Tap(Jail + "/START");
		// One tap short: the game must still run after 8 s and have ended by 16 s, and gold stays
		// at the first game's 10.
		Taps(47);
		Host.Wait(8);
		Assert.False(Active(Jail + "/GameOver"));
		Host.Wait(8);
		Assert.True(Active(Jail + "/GameOver"));
		Assert.Equal(10, Data.Gold);
		ClosedBackIntoTheRound(Jail);
	}
}
