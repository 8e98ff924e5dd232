// Stand-in for the Twitter plug-in that the game posts status updates through (the real plug-in is not available here).
using System.Collections.Generic;

public static class TwitterPlugin
{
	public static List<string> postedStatuses = new List<string>();
	public static bool postSucceeds = true;

	public static bool postStatusUpdate(string status)
	{
		postedStatuses.Add(status);
		return postSucceeds;
	}
}
