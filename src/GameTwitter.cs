using System;

public class GameTwitter
{
	private static GameTwitter mInstance;

	public static GameTwitter instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new GameTwitter();
			}
			return mInstance;
		}
	}

	public void PostToTwitter(int score, int level)
	{
		TwitterPlugin.postStatusUpdate("I just reached level " + level + " and scored " + score + " points! Beat that!");
	}

	/// <summary>
	/// The bonus tweet; a successful post is remembered in TWITTER_STATE before onSuccess runs.
	/// </summary>
	public void SendTwitter(Action onSuccess)
	{
		if (TwitterPlugin.postStatusUpdate("Join me in playing a new game!"))
		{
			PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.TWITTER_STATE, 1, true);
			if (onSuccess != null)
			{
				onSuccess();
			}
		}
	}
}
