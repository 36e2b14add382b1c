// Stand-in for the ad plugins: AdmobManager (the AdMob banner, a MonoSingleton of the game) and
// GalsafenUtils.AdHelper (rewarded video ads). No ads are fetched: a banner is "loaded" when asked,
// an ad is always ready, and an ad shown plays to its end. Showing one takes the app to the
// background on the next frame, as a full-screen ad does (OnApplicationPause true, through the
// host), and back two seconds of the simulated clock later, whatever the time scale
// (OnApplicationPause false); then the callback gets true.
using System;
using UnityEngine;

public class AdmobManager : MonoSingleton<AdmobManager>
{
	bool loaded;

	void Start()
	{
		if (!loaded) ResetAD();
	}

	public bool isLoad() { return loaded; }

	// Requests the banner again.
	public void ResetAD()
	{
		loaded = true;
		Debug.Log("Admob: banner loaded");
	}

	public void BannerOn()
	{
		Debug.Log("Admob: banner on");
	}

	public void BannerClose()
	{
		Debug.Log("Admob: banner closed");
	}
}

namespace GalsafenUtils
{
	public static class AdHelper
	{
		public static void Initialize()
		{
			Debug.Log("AdHelper: initialized");
		}

		// An ad is always ready here.
		public static bool CheckEnableAd()
		{
			return true;
		}

		public static void Show(Action<bool> onFinish)
		{
			Debug.Log("AdHelper: ad shown");
			GameObject go = new GameObject("~Ad");
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<Playback>().onFinish = onFinish;
		}

		// The ad on screen: next frame the app leaves for it, and comes back when it has played.
		internal class Playback : MonoBehaviour
		{
			const float Length = 2f;
			internal Action<bool> onFinish;
			float end = -1f;

			void Update()
			{
				if (end < 0f)
				{
					end = Time.realtimeSinceStartup + Length;
					Host.Pause();
					return;
				}
				if (Time.realtimeSinceStartup < end) return;
				Destroy(gameObject);
				Host.Resume();
				Debug.Log("AdHelper: ad completed");
				if (onFinish != null) onFinish(true);
			}
		}
	}
}
