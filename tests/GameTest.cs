using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots a fresh world on the engine stand-in, with its own data folder and a seeded
/// Random, and drives the game through the host as a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataFolder;
	readonly TextWriter console = Console.Out;
	readonly List<StringWriter> logs = new List<StringWriter>();

	protected GameTest()
	{
		DataFolder = Path.Combine(Path.GetTempPath(), "jumptest-" + Guid.NewGuid().ToString("N"));
		Host.Boot(DataFolder, 1);
		CaptureLog();
	}

	// No script may have thrown while the test ran (the engine logs it and goes on, as Unity does).
	public void Dispose()
	{
		Console.SetOut(console);
		Host.Boot();
		try { Directory.Delete(DataFolder, true); } catch (IOException) { }
		foreach (StringWriter log in logs)
			Assert.DoesNotContain("Exception:", log.ToString());
	}

	/// <summary>
	/// The game always starts at the title, whose managers (options, audio, analytics) live on in
	/// every scene; this goes on to the scene asked for from there.
	/// </summary>
	protected static void StartAt(string scene)
	{
		Host.Load("Splash");
		if (scene != "Splash") Host.Load(scene);
	}

	protected static GameObject Find(string path)
	{
		GameObject go = Host.Find(path);
		Assert.True((object)go != null, "no object at " + path);
		return go;
	}

	// What the game logs (Debug.Log prints to the console) from now until the test ends.
	protected StringWriter CaptureLog()
	{
		StringWriter log = new StringWriter();
		logs.Add(log);
		Console.SetOut(log);
		return log;
	}

	// What the screen shows of a line, e.g. the sprite, clip or text (quoted); "" when nothing.
	protected static string Screen(string path)
	{
		foreach (string line in Host.Show().Split('\n'))
			if (line.StartsWith(path + ": ")) return line;
		return "";
	}

	protected static bool Active(string path)
	{
		return Find(path).activeInHierarchy;
	}
}
