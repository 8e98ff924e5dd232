/*
 * Base behaviour for end-of-game screens. On Start it shows the "level_complete" placement, logs
 * the screen to FlurryAgent, saves missions through StatisticModel and zeroes rewardForLevelUp.
 * The share handlers post EatCandy.score and GameManager.currenLevel, and destroying the object
 * stops all music and sounds.
 */
using UnityEngine;
using P31;

abstract public class BaseEndGameScript : MonoBehaviour 
{
	protected abstract void OnBtnContinueClicked();

    protected void OnBtnShareFBClicked()
    {
        GameFacebook.instance.PostScoreToWall(EatCandy.score, GameManager.currenLevel);
    }

    protected void OnBtnShareTwitterClicked()
    {
        GameTwitter.instance.PostToTwitter(EatCandy.score, GameManager.currenLevel);
    }

    public RewardsInfo rewardForLevelUp = new RewardsInfo();
	
	// Use this for initialization
	protected virtual void Start () 
	{
        TaskLoader.Instance.ShowPlacement("level_complete");
        
        FlurryAgent.Instance.logEvent("Game Over screen");
        FlurryAgent.Instance.onPageView();

        StatisticModel.INSTANCE.SaveMissionToSDCard();

        // Every screen starts with a zero reward; hearts is reset but has no random counterpart
        // here.
        rewardForLevelUp.coins = 0;
        rewardForLevelUp.xp = 0;
        rewardForLevelUp.diamonds = 0;
        rewardForLevelUp.hearts = 0;

        rewardForLevelUp.coinsRandom = 0;
        rewardForLevelUp.xpRandom = 0;
        rewardForLevelUp.diamondsRandom = 0;
	}

    private void OnDestroy()
    {
        AudioManager.Instance.StopMusicsAndSounds();
    }
}
