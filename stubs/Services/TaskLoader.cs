// Stand-in for the ad service plug-in (the real plug-in is not available here); it never has an ad to show.
using System.Collections.Generic;

public class TaskLoader
{
	public static readonly TaskLoader Instance = new TaskLoader();

	// Every request made to the service, e.g. "ShowPlacement level_complete".
	public readonly List<string> calls = new List<string>();
	public int gameSessions;

	// Returns whether an ad was shown: none is ever available.
	public bool ShowPlacement(string placement)
	{
		calls.Add("ShowPlacement " + placement);
		return false;
	}

	public bool ShowAdsToGetFreeDiamond()
	{
		calls.Add("ShowAdsToGetFreeDiamond");
		return false;
	}

	public void IncreaseGameSession()
	{
		calls.Add("IncreaseGameSession");
		gameSessions++;
	}
}
