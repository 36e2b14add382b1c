// Stand-in for the device plugins: AppJumpManager (which apps are installed, and opening the store
// page of one) and DirectTapPluginAndroid.Starter (an icon-ad SDK, which only logs its calls).
// No other app is installed unless a test or the host's `install` command installs one:
// Test hook: AppJumpManager.InstallApplication(package). The
// installed apps belong to the world: the host's Boot uninstalls them (install after Boot).
using System.Collections.Generic;
using UnityEngine;

public static class AppJumpManager
{
	static readonly HashSet<string> installed = new HashSet<string>();
	static GameObject world;   // destroyed by the host's Boot

	static HashSet<string> Installed
	{
		get
		{
			if (world == null)
			{
				world = new GameObject("~Device");
				Object.DontDestroyOnLoad(world);
				installed.Clear();
			}
			return installed;
		}
	}

	// Test hook (and the host's `install`): the app of this package is now installed.
	public static void InstallApplication(string packageName) { Installed.Add(packageName); }

	public static bool isInstalledApplication(string packageName)
	{
		return Installed.Contains(packageName);
	}

	// Opens the app's store page.
	public static void goDownloadLink(string packageName)
	{
		Application.OpenURL("market://details?id=" + packageName);
	}
}

public static class DirectTapPluginAndroid
{
	public class Starter
	{
		public Starter(string appKey) { Debug.Log("DirectTap: starter " + appKey); }

		public void SetIconSize(int size) { Debug.Log("DirectTap: icon size " + size); }
		public void SetIconPosition(string position) { Debug.Log("DirectTap: icon position " + position); }
		public void SetFullScreenOrientation(int orientation) { Debug.Log("DirectTap: full-screen orientation " + orientation); }
		public void Start() { Debug.Log("DirectTap: start"); }
	}
}
