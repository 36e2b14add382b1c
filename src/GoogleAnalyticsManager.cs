/*
 * Keeps one scene-persistent GoogleAnalyticsV3 wrapper whose methods forward screen, timing and
 * event hits to it. Awake must run first: it takes the component from the same GameObject when
 * none is assigned, and then starts the session.
 */
using UnityEngine;


public class GoogleAnalyticsManager : MonoSingleton<GoogleAnalyticsManager> 
{
	public GoogleAnalyticsV3 analytics;

	void Awake()
	{
		if (analytics == null)
		{
			analytics = GetComponent<GoogleAnalyticsV3>();
		}

		// Kept across scene loads so one analytics session serves every scene.
		DontDestroyOnLoad(this.gameObject);
		analytics.StartSession();
	}

	public void LogSceen (string _screenName) 
	{
		analytics.LogScreen(_screenName);
	}

	public void Dispose()
	{
		analytics.Dispose();
	}

	public void LogTiming (string _screenName) 
	{
		analytics.LogTiming(new TimingHitBuilder().SetTimingCategory(_screenName));
	}

	public void LogEvent (string _category, string _action) 
	{
		analytics.LogEvent(new EventHitBuilder().SetEventCategory(_category).SetEventAction(_action));
	}
}
