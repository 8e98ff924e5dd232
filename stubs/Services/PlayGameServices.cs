// Stand-in for Prime31's Google Play Game Services plug-in (the real plug-in is not available here).
using System.Collections.Generic;

public static class PlayGameServices
{
	// Every call made to the plug-in, e.g. "incrementAchievement id 2".
	public static List<string> calls = new List<string>();

	public static void showLeaderboards()
	{
		calls.Add("showLeaderboards");
	}

	public static void showAchievements()
	{
		calls.Add("showAchievements");
	}

	public static void signOut()
	{
		calls.Add("signOut");
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		calls.Add("unlockAchievement " + achievementId + " " + showsCompletionNotification);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		calls.Add("incrementAchievement " + achievementId + " " + numSteps);
	}
}
