// Stand-in for the Flurry analytics plug-in (the real plug-in is not available here).
using System.Collections.Generic;

public class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();

	// Every call made to the agent, e.g. "logEvent Game Over screen".
	public readonly List<string> calls = new List<string>();

	public void onStartSession(string apiKey)
	{
		calls.Add("onStartSession " + apiKey);
	}

	public void onEndSession()
	{
		calls.Add("onEndSession");
	}

	public void logEvent(string eventName)
	{
		calls.Add("logEvent " + eventName);
	}

	public void onPageView()
	{
		calls.Add("onPageView");
	}
}
