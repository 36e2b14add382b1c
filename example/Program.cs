// The host: starts the game at its title scene and runs commands, one a line, from standard input
// or from the file named as the first argument. What Debug.Log prints goes to the console.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Main rejects a missing script file with exit code 1, then boots Host, loads Splash and passes
/// each non-blank line not starting with # to Run. Run picks the command by its first word,
/// ignoring case. It reaches Host only after Args has confirmed enough words and Found has
/// confirmed that each named path resolves, so a short or wrong line prints one message instead.
/// Numbers parse with the invariant culture.
/// </summary>
static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	static int Main(string[] args)
	{
		if (args.Length > 0 && !File.Exists(args[0]))
		{
			Console.WriteLine("no such file: " + args[0]);
			return 1;
		}
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Host.Boot();
		Host.Load("Splash");
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// A null separator splits on any whitespace and empty entries are dropped, so "tap
			// A" gives two words; a parse error such as float.Parse on "x" is printed and the next
			// line still runs.
			try { Run(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("error in '" + line + "': " + e.Message); }
		}
		return 0;
	}

	static void Run(string[] w)
	{
		string cmd = w[0].ToLowerInvariant();
		switch (cmd)
		{
			case "wait": if (Args(w, 1)) Host.Wait(float.Parse(w[1], Inv)); break;
			case "tap": if (Args(w, 1) && Found(w[1])) Host.Tap(w[1]); break;
			case "press": if (Args(w, 1) && Found(w[1])) Host.Press(w[1]); break;
			case "release": if (Args(w, 1) && Found(w[1])) Host.Release(w[1]); break;
			case "scroll": if (Args(w, 2) && Found(w[1])) Host.Scroll(w[1], float.Parse(w[2], Inv)); break;
			case "drag":
				if (Args(w, 2) && Found(w[1]) && Found(w[2]))
					Host.Drag(w[1], w[2], w.Length > 3 ? float.Parse(w[3], Inv) : 0.5f);
				break;
			case "down": if (Args(w, 1) && Found(w[1])) Host.PointerDown(w[1]); break;
			case "move": if (Args(w, 1) && Found(w[1])) Host.PointerMove(w[1], w.Length > 2 ? float.Parse(w[2], Inv) : 0.5f); break;
			case "up": Host.PointerUp(); break;
			case "key":
				KeyCode key;
				if (!Args(w, 1)) break;
				if (Enum.TryParse(w[1], true, out key)) Host.Key(key);
				else Console.WriteLine("unknown key: " + w[1]);
				break;
			case "pause": Host.Pause(); break;
			case "resume": Host.Resume(); break;
			case "land":
				if (Args(w, 2) && Found(w[1]) && Found(w[2]) && !Host.Land(w[1], w[2], w.Length > 3 ? float.Parse(w[3], Inv) : 0f))
					Console.WriteLine("no contact: " + w[1] + " " + w[2]);
				break;
			case "touch": if (Args(w, 2) && Found(w[1]) && Found(w[2]) && !Host.Touch(w[1], w[2])) Console.WriteLine("no contact: " + w[1] + " " + w[2]); break;
			case "place": if (Args(w, 3) && Found(w[1])) Host.Place(w[1], float.Parse(w[2], Inv), float.Parse(w[3], Inv)); break;
			case "install": if (Args(w, 1)) AppJumpManager.InstallApplication(w[1]); break;
			case "show":
				string screen = Host.Show() ?? "";
				// A null screen prints as an empty line; exactly one newline ends the output
				// either way.
				Console.Write(screen.EndsWith("\n") ? screen : screen + "\n");
				break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static bool Args(string[] w, int n)
	{
		// Passes when at least n words follow the command: "scroll A" has 2 words, fails n = 2 and
		// prints "scroll: missing argument".
		if (w.Length > n) return true;
		Console.WriteLine(w[0] + ": missing argument");
		return false;
	}

	static bool Found(string path)
	{
		if (Host.Find(path) != null) return true;
		Console.WriteLine("not found: " + path);
		return false;
	}
}
