// Stand-in for Unity's engine (UnityEngine): Application (scene loading at the end of the frame), Resources, AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		static string pendingLevel;
		static AsyncOperation pendingOp;

		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>
		/// Always Android here; Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Always false here, while Unity gives true when running inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get { return Settings.Language; } }
		public static string dataPath { get { return Settings.DataFolder; } }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Only logs the URL; Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit()
		{
			// Only logs here; Unity's Quit closes the running player.
			Debug.Log("Application.Quit");
		}

		// The level is replaced at the end of the current frame, as Unity does.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLevel = name;
			if (pendingOp != null) pendingOp.isDone = true;
			pendingOp = op;
			return op;
		}

		internal static void FinishLoad()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			AsyncOperation op = pendingOp;
			pendingLevel = null;
			pendingOp = null;
			LoadNow(name);
			if (op != null) op.isDone = true;
		}

		// Destroys every root object not kept by DontDestroyOnLoad, builds the layout, wakes it.
		internal static void LoadNow(string name)
		{
			string file = Layout.ScenePath(name);
			if (file == null)
			{
				Debug.LogError("Level '" + name + "' (src/Scenes/" + name + ".txt) couldn't be loaded");
				return;
			}
			Runtime.FlushDestroys();
			foreach (GameObject go in Runtime.gameObjects.ToArray())
				if (!go.destroyed && go.inScene && (object)go.transform.parent == null && !go.keepOnLoad)
					Runtime.DestroyNow(go);
			loadedLevelName = name;
			Layout.Build(file, true);
		}

		internal static void Reset()
		{
			pendingLevel = null;
			pendingOp = null;
			loadedLevelName = "";
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static HashSet<string> clipNames;

		// A blank AudioClip for a name in src/Resources/clips.txt, a prefab template for
		// src/Resources/<name>.txt, else null.
		public static Object Load(string path)
		{
			if (path == null || path == "clips") return null;
			Object found;
			if (cache.TryGetValue(path, out found) && !found.destroyed) return found;
			found = null;
			if (ClipNames().Contains(path))
				found = new AudioClip { name = Path.GetFileName(path) };
			else
			{
				string file = Layout.ResourcePath(path);
				if (file != null) found = Layout.Build(file, false);
			}
			if ((object)found != null) cache[path] = found;
			return found;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return (object)o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>
		/// Unloads nothing and returns an operation already done; Unity frees unreferenced assets
		/// in the background.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		static HashSet<string> ClipNames()
		{
			if (clipNames != null) return clipNames;
			clipNames = new HashSet<string>();
			string file = Layout.ResourcePath("clips");
			if (file != null)
				foreach (string line in File.ReadAllLines(file))
				{
					string s = line.Trim();
					if (s.Length > 0 && !s.StartsWith("#")) clipNames.Add(s);
				}
			return clipNames;
		}

		internal static void Reset()
		{
			cache.Clear();
			clipNames = null;
		}
	}
}
