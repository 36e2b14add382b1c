using UnityEngine;
using Xunit;

public class HouseTests : GameTest
{
	const string Floor = "HouseManager/BG/Floor/";

	// As the screen shows it.
	static bool Black(string path)
	{
		return Screen(path).Contains(" color=0,0,0 ");
	}

	[Fact]
	public void FullFloorPaysItsRewardOnceAndStartGoesBackToJump()
	{
		Host.Load("Splash");
		Host.Wait(8);
		for (int i = 0; i < 9; i++) DataManager.SharedInstance.SetCollection(i, true);
		DataManager.SharedInstance.SetCollection(16, true);
		System.IO.StringWriter log = CaptureLog();
		Host.Load("HOUSE");

		// Collected items show, the rest are black; a floor with any item loses its web.
		Assert.False(Black(Floor + "Floor0/0_2"));
		Assert.False(Active(Floor + "Floor0/0_1/base"));
		Assert.False(Active(Floor + "Floor0/Web"));
		Assert.False(Black(Floor + "Floor1/1_2"));
		Assert.True(Black(Floor + "Floor1/1_3"));
		Assert.True(Active(Floor + "Floor1/1_1/base"));
		Assert.False(Active(Floor + "Floor1/Web"));
		Assert.True(Active(Floor + "Floor2/Web"));

		Host.Tap(Floor + "Floor1/1");
		Host.Tap(Floor + "Floor0/0");
		Host.Tap(Floor + "Floor0/0");       // again while it shrinks
		Host.Wait(1);
		Assert.Equal(100, DataManager.SharedInstance.Gold);
		Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_1 progress 100", log.ToString());
		Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_2", log.ToString());
		Assert.False(Active(Floor + "Floor0/0"));

		// Saved: after a restart the reward is gone and the gold is kept.
		Host.Boot(DataFolder, 1);
		Host.Load("Splash");
		Host.Wait(8);
		Host.Load("HOUSE");
		Assert.Equal(100, DataManager.SharedInstance.Gold);
		Assert.False(Active(Floor + "Floor0/0"));
		Assert.True(Active(Floor + "Floor1/1"));

		Host.Tap("HouseManager/Back");
		Host.Wait(1);
		Assert.Equal("JUMP", Application.loadedLevelName);
	}
}
