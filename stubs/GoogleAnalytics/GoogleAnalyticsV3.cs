// Stand-in for the Google Analytics plug-in: the service can't be reached here, so each hit is logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen (string title)
	{
		Debug.Log("Analytics screen: " + title);
	}

	public void LogEvent (string category, string action, string label, long value)
	{
		Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
	}

	public void LogEvent (EventHitBuilder builder)
	{
		LogEvent(builder.category, builder.action, string.Empty, 0);
	}
}

public class EventHitBuilder
{
	internal string category, action;

	public EventHitBuilder SetEventCategory (string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction (string eventAction)
	{
		action = eventAction;
		return this;
	}
}
