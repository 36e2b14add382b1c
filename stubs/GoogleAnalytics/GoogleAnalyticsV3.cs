// Stand-in for the Google Analytics plugin for Unity (GoogleAnalyticsV3, EventHitBuilder,
// TimingHitBuilder): the component logs each hit with Debug.Log instead of sending it.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	bool session;

	public void StartSession()
	{
		session = true;
		Debug.Log("GA session start");
	}

	public void LogScreen(string title)
	{
		Hit("screen " + title);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Hit("event category=" + builder.category + " action=" + builder.action);
	}

	public void LogTiming(TimingHitBuilder builder)
	{
		// Only the category reaches the log. The plugin's timing builder also carries the
		// interval, name and label, which this one does not keep.
		Hit("timing category=" + builder.category);
	}

	public void Dispose()
	{
		session = false;
		Debug.Log("GA dispose");
	}

	void Hit(string what)
	{
		Debug.Log("GA " + what + (session ? "" : " (no session)"));
	}
}

public class EventHitBuilder
{
	internal string category = "", action = "";

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}

public class TimingHitBuilder
{
	internal string category = "";

	public TimingHitBuilder SetTimingCategory(string timingCategory) { category = timingCategory; return this; }
}
