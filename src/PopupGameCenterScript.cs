/*
 * Buttons open the Play Games leaderboard and achievement screens; logout signs out and closes the
 * popup.
 */
using UnityEngine;

public class PopupGameCenterScript : GPopupScript
{

	private void OnBtnLeaderBoardClicked()
	{
		PlayGameServices.showLeaderboards();
	}
	
	private void OnBtnAchievementClicked()
	{
		PlayGameServices.showAchievements();
	}

	private void OnBtnLogoutClicked()
	{
		PlayGameServices.signOut();
		Dismiss();
	}
}
