/*
 * Handles clicks on the main menu's buttons. A single script is attached to many buttons, and each
 * click is routed by the name of the GameObject it sits on. Most cases open a side panel on the
 * MainPage found by tag, flip a saved setting and redraw it, load another scene, or open an
 * external page. The tournament and tutorial buttons set GameManager.modeGame before loading their
 * scene, and that mode is checked elsewhere.
 */
using System;
using UnityEngine;
using NGUIExample;
using Prime31;

public class MainMenu : MonoBehaviour
{
	private int isSensorControl = 0;

	/// <summary>
	/// Called when the button is clicked. Renaming a button object silently breaks its case,
	/// because the switch matches exact names.
	/// </summary>
	private void OnClick()
	{
        // Both back-style names play the closing sound, but only "backBtn" has a case below.
        if (this.gameObject.name == "backBtn" || this.gameObject.name.Equals("Stage Back Button")) {
            AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonCloseAudio_pop2_2);
        }
        else
        {
            AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonAudio_pop1_2);
        }

		// Looked up by tag on every click, so each menu scene needs exactly one object with that
		// tag.
		MainPage mainPage = GameObject.FindGameObjectWithTag("MainMenuContainer").GetComponent<MainPage>();
		Animation leftMenuAnimation = mainPage.menuLeftView.GetComponent<Animation>();

		switch (this.gameObject.name) 
		{
			case "optionBtn": 
				// Every settings label is refreshed before the panel animates in, so it shows the
				// saved values.
				mainPage.ShowLeftMenuWithName("Options");
				mainPage.SetSound();
				mainPage.SetMusic();
				mainPage.SetControl();
				mainPage.SetLanguage();
				mainPage.SetFaceBookLoginOrLogout();
				leftMenuAnimation.Play();
				break;
			
			case "profileBtn":
				mainPage.ShowLeftMenuWithName("Profile");
				mainPage.FillProfileData();
				leftMenuAnimation.Play();
				break;

			case "helpBtn":
				mainPage.ShowLeftMenuWithName("Help");
				leftMenuAnimation.Play();
				break;

			case "creditBtn":
				mainPage.ShowLeftMenuWithName("Credit");
				leftMenuAnimation.Play();
				break;

			case "TournamentBtn":
			    OnBtnTouramentClicked();
				break;
			case "TimeAttackBtn":
                FlurryAgent.Instance.logEvent("TimeAttack Game");
                FlurryAgent.Instance.onPageView();

                // Below level 5 the click only logs the analytics event and the scene is not
                // loaded.
                if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL) >= 5) {
                    PlayerPrefs.SetInt("isPlayedTimeAttack", 1);
                    Application.LoadLevel("StageScene");
                }
				break;
			case "FreeBtn":
					TaskLoader.Instance.ShowAdsToGetFreeDiamond();
				break;
			case "GiftBtn":
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.melvifen.candymeleon");
				break;
			case "LikeBtn":
				Application.OpenURL("https://www.facebook.com/Melvifen");
				break;
			case "FlowTwitterBtn":
				Application.OpenURL("https://twitter.com/Melvifen");
				break;
			case "SoundBtn":
				// Each toggle flips a saved 0/1 flag and then redraws its button. Music also tells
				// the audio manager to apply the new state.
				if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.SOUND_STATE) == 0)
				{
					PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.SOUND_STATE, 1, true);
				}
				else
				{
					PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.SOUND_STATE, 0, true);
				}
				mainPage.SetSound();
				break;
			case "ControlBtn":
				if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.SENSOR_CONTROL_MODE) == 0)
				{
					PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.SENSOR_CONTROL_MODE, 1, true);
				}
				else
				{
					PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.SENSOR_CONTROL_MODE, 0, true);
				}
				mainPage.SetControl();
				break;
			case "MusicBtn":
				if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.MUSIC_STATE) == 0)
				{
					PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.MUSIC_STATE, 1, true);
				}
				else
				{
					PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.MUSIC_STATE, 0, true);
				}
				AudioManager.Instance.SetPlayAudio();
				mainPage.SetMusic();
				break;
			case "LanguageBtn":
				UniversalBarManager.INSTANCE.ChangeToNextLanguage();
				// Mission names are localized, so they are rebuilt after the language changes and
				// before the labels are redrawn.
				MissionModelCal.INSTANCE.FindOrUpdateActiveMissionNamesAndStatus();
				mainPage.SetLanguage();
				break;
			case "FacebookBtn":
				UILabel facebookBtnLabel = base.gameObject.GetComponentInChildren<UILabel>();
				// The action is chosen by comparing the button text with the localized words. A
				// label that does not match either word does nothing.
				if (facebookBtnLabel.text.Equals(Localization.Localize("Login")))
				{
					// After login, refreshes the button and fetches the player's id and pending
					// app requests. A failed login is ignored.
					Action authedCallback = delegate ()
					{
						mainPage.SetFaceBookLoginOrLogout();
						GameFacebook.instance.GetFacebookId();
                        GameFacebook.instance.GetAppRequest();
					};
					Action<P31Error> loginFailCallback = delegate (P31Error error)
					{
					};
					GameFacebook.instance.Login(authedCallback, loginFailCallback);
				}
				else if (facebookBtnLabel.text.Equals(Localization.Localize("Logout")))
				{
					GameFacebook.instance.Logout();
					mainPage.SetFaceBookLoginOrLogout();
				}
				break;

			case "TutorialBtn":
                // Mode 2 marks the tutorial run. The tournament path below sets mode 1.
                GameManager.modeGame = 2;
				Application.LoadLevel("MainGame");
				break;

			case "TermsOfUseBtn":
				Application.OpenURL("http://docs.google.com/gview?embedded=true&url=http://static.melvifen.example/legal/Terms_of_Use.pdf");
				break;
			case "PrivacyBtn":
				Application.OpenURL("http://docs.google.com/gview?embedded=true&url=http://static.melvifen.example/legal/Privacy_Policy.pdf");
				break;
			case "backBtn":
				// Returns to the root menu with no panel animation.
				mainPage.ShowLeftMenuWithName("Menu");
				break;
		}
	}
    
    private void OnBtnTouramentClicked() {
		GameManager.modeGame = 1;
        UnityEngine.Application.LoadLevel("TouramentScene");
    }

}
