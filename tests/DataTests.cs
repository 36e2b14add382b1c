/*
 * Checks that player data lasts. A full save is reloaded through a reboot, with and without a Play
 * Games sign-in. The test also covers the per-item bits of the collection and costume flags,
 * SecureData's text round trip, and the JSON encoder and decoder. The save test gives every field
 * a distinct value, reboots the host on the same data folder and reads each back, so a swapped or
 * lost field shows. The bit tests use fresh DataManager instances for each case, so no state
 * carries between them.
 */
using System.Collections;
using GalsafenUtils;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	static void Title(bool signedIn)
	{
		// Decides whether the title's sign-in succeeds; the test's finally puts it back so later
		// tests start signed in.
		PlayGamesPlatform.RefuseSignIn = !signedIn;
		Host.Load("Splash");
		Host.Wait(8);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ProgressIsSavedAndLoadedAgain(bool signedIn)
	{
		try
		{
			Title(signedIn);
			DataManager d = DataManager.SharedInstance;
			d.Gold = 4321;
			d.SetCloth(3, true); d.SetCloth(11, true);
			d.SetCollection(0, true); d.SetCollection(29, true); d.SetCollection(89, true);
			d.Intro = 1; d.HowToPlay = 1; d.MaskNum = 3; d.MaxDistance = 987; d.Review = 1; d.JumpForceLimite = 90;
			d.MoreappsDDUNG = 1; d.MoreappsOK = 1; d.MoreappsDUCK = 1; d.EventShow = 1; d.EventCloseTime = 20151224; d.XmasEvent = 5;
			d.SaveData();

			Host.Boot(DataFolder, 1);
			Title(signedIn);
			d = DataManager.SharedInstance;
			// The "Data" key must exist only when signed out; a signed-in save must not write it
			// to PlayerPrefs.
			Assert.Equal(!signedIn, PlayerPrefs.HasKey("Data"));
			Assert.Equal(4321, d.Gold);
			// Keeps every set costume of 0..11 and item of 0..89, so a stray extra bit fails as
			// surely as a lost one.
			Assert.Equal(new[] { 3, 11 }, System.Linq.Enumerable.Where(System.Linq.Enumerable.Range(0, 12), d.GetCloth));
			Assert.Equal(new[] { 0, 29, 89 }, System.Linq.Enumerable.Where(System.Linq.Enumerable.Range(0, 90), d.GetCollection));
			Assert.Equal(new[] { 1, 1, 3, 987, 1, 90, 1, 1, 1, 1, 20151224, 5 }, new[] { d.Intro, d.HowToPlay, d.MaskNum, d.MaxDistance,
				d.Review, d.JumpForceLimite, d.MoreappsDDUNG, d.MoreappsOK, d.MoreappsDUCK, d.EventShow, d.EventCloseTime, d.XmasEvent });
		}
		finally { PlayGamesPlatform.RefuseSignIn = false; }
	}

	// Items 0..89 in six chunks of 15 (14, 29, ... the floors' reward flags); 31 and 63 fall on a
	// chunk's highest bit. Each must stand alone, set and cleared; one past the end is ignored.
	[Fact]
	public void EveryCollectionItemHasItsOwnBit()
	{
		for (int i = 0; i <= 90; i++)
		{
			// One instance has only i set and the other has all but i, so a set that leaks into a
			// neighbour and a clear that takes one with it both show.
			DataManager one = ScriptableObject.CreateInstance<DataManager>();
			DataManager allBut = ScriptableObject.CreateInstance<DataManager>();
			for (int j = 0; j < 90; j++) allBut.SetCollection(j, true);
			one.SetCollection(i, true);
			allBut.SetCollection(i, false);
			for (int j = 0; j <= 90; j++)
			{
				// At i = 90 nothing reads as set in one and allBut still holds all of 0..89, so
				// setting or clearing past the end changes nothing.
				Assert.True(one.GetCollection(j) == (i == j && i < 90), "set " + i + ", read " + j);
				Assert.True(allBut.GetCollection(j) == (i != j && j < 90), "cleared " + i + ", read " + j);
			}
		}
	}

	[Fact]
	public void EveryCostumeHasItsOwnBit()
	{
		for (int i = 0; i < 12; i++)
		{
			// Same scheme as the collection test over costumes 0..11, with no out-of-range case.
			DataManager one = ScriptableObject.CreateInstance<DataManager>();
			DataManager allBut = ScriptableObject.CreateInstance<DataManager>();
			for (int j = 0; j < 12; j++) allBut.SetCloth(j, true);
			one.SetCloth(i, true);
			allBut.SetCloth(i, false);
			for (int j = 0; j < 12; j++)
			{
				Assert.True(one.GetCloth(j) == (i == j), "set " + i + ", read " + j);
				Assert.True(allBut.GetCloth(j) == (i != j), "cleared " + i + ", read " + j);
			}
		}
	}

	[Fact]
	public void SecureDataKeepsEveryValueThroughItsText()
	{
		// Both extremes, -1 and 0, catch sign and overflow errors in the text form; value i goes
		// to SecureDataType i.
		int[] values = { int.MinValue, int.MaxValue, -1, 0, 1, 123456789, -98765, 7 };
		SecureData a = new SecureData(), b = new SecureData();
		for (int i = 0; i < values.Length; i++)
		{
			a.SetDataNum((SecureDataType)i, values[i]);
			// b is filled with 42 first, so a value Parse fails to overwrite shows instead of
			// passing as a default 0.
			b.SetDataNum((SecureDataType)i, 42);
		}
		b.Parse(a.Encode());
		for (int i = 0; i < values.Length; i++) Assert.Equal(values[i], b.GetDataNum((SecureDataType)i));
	}

	[Fact]
	public void JsonKeepsEveryKindOfValue()
	{
		Hashtable inner = new Hashtable { { "x", 1 } };
		// The string packs a quote, a backslash, control characters, non-ASCII text and JSON
		// punctuation, each of which must come back unchanged.
		Hashtable data = new Hashtable {
			{ "s", "quote \" back \\ line\n tab\t 한글 é {}[],:" }, { "empty", "" }, { "n", 42 }, { "neg", -7 },
			{ "big", long.MaxValue }, { "d", 0.1 }, { "t", true }, { "f", false }, { "null", null },
			{ "o", inner }, { "a", new ArrayList { 1, "b", new ArrayList() } } };
		Hashtable back = (Hashtable)JSON.JsonDecode(JSON.JsonEncode(data));

		Assert.Equal(data.Count, back.Count);
		Assert.Equal(data["s"], back["s"]);
		Assert.Equal("", back["empty"]);
		// Numbers decode as long, so int 42 returns as 42L and the asserts compare with long
		// values.
		Assert.Equal(42L, back["n"]);
		Assert.Equal(-7L, back["neg"]);
		Assert.Equal(long.MaxValue, back["big"]);
		Assert.Equal(0.1, back["d"]);
		Assert.Equal(true, back["t"]);
		Assert.Equal(false, back["f"]);
		// Hashtable gives null for a missing key too, hence ContainsKey: a null value must come
		// back as a present key.
		Assert.True(back.ContainsKey("null") && back["null"] == null);
		Assert.Equal(1L, ((Hashtable)back["o"])["x"]);
		// xUnit compares the ArrayLists element by element; the nested 1 returns as 1L and the
		// empty list stays an empty ArrayList.
		Assert.Equal(new ArrayList { 1L, "b", new ArrayList() }, (ArrayList)back["a"]);
	}
}
