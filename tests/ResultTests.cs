/*
 * Tests the result board that follows a round's end: its counter, new record versus equal
 * distance, continue paid in gold, replay in another mode, and the reward for sharing. Each test
 * builds on the RoundTest helpers: Round sets the mode, gold and saved record, Hop lands on
 * platforms, and Fall ends the run. CountUp samples the counter each frame for three seconds and
 * returns the sequence of values the counter showed.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ResultTests : RoundTest
{
	const string Board = "PlayButtonAnimScript/";

	// The board's counter, each value it shows until it stops.
	static List<string> CountUp()
	{
		List<string> seen = new List<string>();
		// 180 steps of 1/60 s make three seconds. Empty text and a value repeated from the last
		// frame are skipped, so the frames "", "1", "1", "2" give ["1", "2"].
		for (int i = 0; i < 180; i++)
		{
			Host.Wait(1 / 60f);
			string shown = Text(Board + "NEW_RECORD/CountText");
			if (shown != "" && (seen.Count == 0 || seen[seen.Count - 1] != shown)) seen.Add(shown);
		}
		return seen;
	}

	[Fact]
	public void TheBoardCountsUpALongerRunAndSavesAndReportsItAsTheRecord()
	{
		// The saved record is 3, so landing on platform 4 gives a distance of 4. That beats the
		// record, and the counter runs 1 to 4.
		Round(EGameType.eRecord, 0, 3);
		StringWriter log = CaptureLog();
		Hop(1, 2, 4);
		Fall();
		Assert.Equal(new[] { "1", "2", "3", "4" }, CountUp());
		Assert.True(Active(Board + "NEW_RECORD"));
		Assert.False(Active(Board + "RECORD"));
		Assert.Contains("Play Games: score 4 reported to YOUR_LEADERBOARD_ID", log.ToString());

		// Reloading the title after a reboot reads MaxDistance back from the save, which shows the
		// new record was stored.
		Host.Boot(DataFolder, 1);
		Host.Load("Splash");
		Assert.Equal(4, Data.MaxDistance);
	}

	[Fact]
	public void AnEqualDistanceIsNoNewRecord()
	{
		// The saved record is 2 and the run reaches 2. An equal distance shows the RECORD board
		// with Continue, and the record is left unchanged.
		Round(EGameType.eRecord, 0, 2);
		Hop(1, 2);
		Fall();
		Host.Wait(3);
		Assert.False(Active(Board + "NEW_RECORD"));
		Assert.True(Active(Board + "RECORD/Continue"));
		foreach (string thief in new[] { "Record_Play", "Arcade_Play" })     // grown on the slide-in, back to size
			Assert.Equal(1f, Find(Board + "Button/" + thief).transform.localScale.x, 3);
		Assert.Equal(2, Data.MaxDistance);
	}

	[Fact]
	public void ContinueSpends100GoldAndGoesOnAndShortOfGoldOpensTheGoldShop()
	{
		// With 150 gold, the first continue costs 100 and leaves 50. That is short of the second
		// continue's cost, so the gold shop opens, no gold is taken and the round stays over.
		Round(EGameType.eArcade, 150, 10);
		Hop(1);
		Fall();
		Host.Wait(3);
		Host.Tap(Board + "RECORD/Continue");
		Assert.Equal(50, Data.Gold);
		Host.Wait(2);
		Assert.True(Manager.IsPlaying);
		Assert.Equal("5", Text(Hud + "Health/Text"));
		// After a continue, health is back to 5 and the player stands above the last top it
		// reached, platform 1.
		Assert.Equal(Find(Top(1)).transform.position.x, Player.transform.position.x, 1);
		Assert.True(Player.transform.position.y > Find(Top(1)).transform.position.y);
		// After a continue the board sits at local y 30, where a plain game over leaves it at 0.
		Assert.Equal(30f, Find("PlayButtonAnimScript").transform.localPosition.y);

		Fall();
		Host.Wait(3);
		Host.Tap(Board + "RECORD/Continue");
		Host.Wait(1);
		Assert.True(Active("MainCamera/BuyGoldManager/MainObject"));
		Assert.Equal(50, Data.Gold);
		Assert.False(Manager.IsPlaying);
	}

	[Fact]
	public void ReplayReloadsJumpInTheModeTapped()
	{
		Round(EGameType.eRecord);
		Hop(1);
		Fall();
		Host.Wait(3);
		// The old manager is kept so the test can show that JUMP was reloaded as a new instance.
		MINIGAME_JUMP_MANAGER ended = Manager;
		Host.Tap(Board + "Button/Arcade_Body");
		Host.Wait(2);
		Assert.Equal("JUMP", Application.loadedLevelName);
		Assert.NotSame(ended, Manager);
		Assert.True(Manager.IsPlaying);
		Assert.Equal(EGameType.eArcade, Data.GameType);
		Assert.Equal("0", Text(Hud + "Distance"));
	}

	[Fact]
	public void SharingTheRecordScreenshotPays10Coins()
	{
		// With no saved record, reaching platform 1 is a new record, so the NEW_RECORD board and
		// its share button show.
		Round(EGameType.eRecord);
		Hop(1);
		Fall();
		Host.Wait(3);
		Host.Tap(Board + "NEW_RECORD/FaceBookShare");
		Host.Wait(0.5f);
		Assert.True(Active("MainCamera/ScreenShotManager/MainObject"));
		Host.Tap("MainCamera/ScreenShotManager/MainObject/Share");
		Host.Wait(1);
		Assert.Equal(10, Data.Gold);
		Assert.False(Active("MainCamera/ScreenShotManager/MainObject"));
		// Sharing writes the post as a text file under the data folder, and the first such file is
		// checked for the record line.
		string post = Directory.GetFiles(Path.Combine(DataFolder, "facebook", "photos"), "*.txt")[0];
		Assert.Contains("New Record  1 M", File.ReadAllText(post));
	}
}
