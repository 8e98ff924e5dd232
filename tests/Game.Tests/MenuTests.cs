/*
 * Drives the main menu, the universal bar with its dialogs and shop buttons, the stage selector,
 * several popups, billing start-up and the sound switch by building just the objects each one
 * needs and clicking buttons by name. The plug-in classes FlurryAgent, GoogleIAB, TaskLoader,
 * PlayGameServices, TwitterPlugin and FacebookGraph keep lists of calls or posts, which the tests
 * clear before acting and then compare. Player state goes through PlayerInfo.INSTANCE, and most
 * checks pack several values into one tuple so a single Assert.Equal covers them.
 */
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using static PlayerInfo.InfoType;

public class MenuTests
{
	static PlayerInfo P { get { return PlayerInfo.INSTANCE; } }
	static int I(PlayerInfo.InfoType t) { return P.GetInfo(t); }
	static AudioClip Clip(string n) { return new AudioClip { name = n }; }
	static UILabel L(GameObject parent) { return Scene.Add<UILabel>("L", parent); }
	static AudioSource Sound { get { return AudioManager.Instance.audioSourceSound; } }
	/// <summary>
	/// Name of the last clip played as a one-shot on the sound source; with none played, Last
	/// throws.
	/// </summary>
	static string Shot { get { return Sound.oneShots.Last().name; } }

	/// <summary>
	/// Builds an AudioManager with music, sound and score sources and the three clips the tests
	/// name, so Shot reads "pop", "close" or "coin".
	/// </summary>
	static AudioManager Audio()
	{
		AudioManager a = Scene.Add<AudioManager>("AudioManager");
		a.audioSourceMusic = Scene.Add<AudioSource>("Music", a.gameObject);
		a.audioSourceMusic.clip = Clip("music");
		a.audioSourceMusic.loop = true;
		a.audioSourceSound = Scene.Add<AudioSource>("Sound", a.gameObject);
		a.audioSourceScore = Scene.Add<AudioSource>("Score", a.gameObject);
		a.buttonAudio_pop1_2 = Clip("pop");
		a.buttonCloseAudio_pop2_2 = Clip("close");
		a.coin_blast_1 = Clip("coin");
		return a;
	}

	/// <summary>
	/// Builds the menu page: a left view with an Animation and five child pages named for the
	/// buttons, a fresh label for every public UILabel field of MainPage found by reflection, and
	/// the Facebook label on its own FacebookBtn object.
	/// </summary>
	static MainPage Menu()
	{
		Audio();
		MainPage p = Scene.Add<MainPage>("MainPage");
		p.tag = "MainMenuContainer";
		p.menuLeftView = Scene.Make("Left", p.gameObject);
		p.menuLeftView.AddComponent<Animation>();
		foreach (string n in new[] { "Menu", "Options", "Profile", "Help", "Credit" }) Scene.Make(n, p.menuLeftView);
		foreach (var f in typeof(MainPage).GetFields().Where(f => f.FieldType == typeof(UILabel))) f.SetValue(p, L(p.gameObject));
		p.facebookLabel = L(Scene.Make("FacebookBtn"));
		Scene.Frames(1);
		return p;
	}

	/// <summary>
	/// Reuses an object of that name when one exists, otherwise makes it under parent, and adds T
	/// only if missing, so repeated clicks hit the same button.
	/// </summary>
	static void Click<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject b = GameObject.Find(name) ?? Scene.Make(name, parent);
		if (b.GetComponent<T>() == null) b.AddComponent<T>();
		Scene.Click(b);
	}

	/// <summary>
	/// M clicks through MainMenu, U through UniversalBar.
	/// </summary>
	static void M(string name) { Click<MainMenu>(name); }
	static void U(string name, GameObject parent = null) { Click<UniversalBar>(name, parent); }
	/// <summary>
	/// Single throws unless exactly one page under the left view is active, so each check also
	/// proves the others are hidden.
	/// </summary>
	static string Shown(MainPage p) { return p.menuLeftView.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name; }

	[Fact]
	public void MenuPagesAreFilledAndShown()
	{
		Scene.Reset();
		MainPage p = Menu();
		Animation anim = p.menuLeftView.GetComponent<Animation>();
		// With MUSIC_STATE 0 the Options page shows music "Off" while sound stays "On".
		P.SetInfo(MUSIC_STATE, 0);
		M("optionBtn");
		Assert.Equal(("Options", true, "pop"), (Shown(p), anim.isPlaying, Shot));
		Assert.Equal(new[] { "On", "Off", "Touch", "English", "Login" }, new[] { p.soundLabel, p.musicLabel, p.controlLabel, p.languageLabel, p.facebookLabel }.Select(l => l.text));
		P.LevelExp = 100;
		// 42.7 candies shows as 42, cut off rather than rounded; experience 100 shows as level 1
		// and 25%.
		StatisticModel.INSTANCE.SetAmount(42.7f, STCountType.COUNT_CANDIES, STRangeType.RANGE_TOTAL);
		M("profileBtn");
		Assert.Equal("Profile", Shown(p));
		Assert.Equal(new[] { "1", "25%", "42", "0" }, new[] { p.levelLabel, p.experienceLabel, p.candiesLabel, p.runDistanceLabel }.Select(l => l.text));
		foreach (string page in new[] { "help", "credit" })
		{
			// Stopping the animation first makes isPlaying reflect this click alone.
			anim.Stop();
			M(page + "Btn");
			Assert.Equal((page, true), (Shown(p).ToLower(), anim.isPlaying));
		}
		anim.Stop();
		// Back returns to the Menu page with the close sound and no animation.
		M("backBtn");
		Assert.Equal(("Menu", false, "close"), (Shown(p), anim.isPlaying, Shot));
	}

	[Fact]
	public void MenuButtonsLoadScenesAndOpenLinks()
	{
		Scene.Reset();
		Menu();
		FlurryAgent.Instance.calls.Clear();
		M("TimeAttackBtn");
		// Below the needed level TimeAttack loads no scene and sets no flag but still logs the
		// event and a page view; at level 5 it loads StageScene.
		Assert.Equal(("", 0), (Application.loadedLevelName, PlayerPrefs.GetInt("isPlayedTimeAttack")));
		Assert.Equal(new[] { "logEvent TimeAttack Game", "onPageView" }, FlurryAgent.Instance.calls);
		P.SetInfo(LEVEL, 5);
		M("TimeAttackBtn");
		Assert.Equal(("StageScene", 1), (Application.loadedLevelName, PlayerPrefs.GetInt("isPlayedTimeAttack")));
		Menu();
		M("TournamentBtn");
		Assert.Equal(("TouramentScene", 1), (Application.loadedLevelName, GameManager.modeGame));
		Menu();
		M("TutorialBtn");
		Assert.Equal(("MainGame", 2), (Application.loadedLevelName, GameManager.modeGame));
		Menu();
		TaskLoader.Instance.calls.Clear();
		M("FreeBtn");
		Assert.Equal(new[] { "ShowAdsToGetFreeDiamond" }, TaskLoader.Instance.calls);
		string[] links = { "GiftBtn", "LikeBtn", "FlowTwitterBtn", "TermsOfUseBtn", "PrivacyBtn" };
		// Application.lastOpenedURL keeps the previous value, so a button that opened nothing
		// would repeat a URL and cut the count below five.
		Assert.Equal(5, links.Select(b => { M(b); return Application.lastOpenedURL; }).Where(u => u != null).Distinct().Count());
	}

	[Fact]
	public void SettingButtonsToggleStateAndMusic()
	{
		Scene.Reset();
		MainPage p = Menu();
		AudioSource music = AudioManager.Instance.audioSourceMusic;
		// Music is already playing once the menu's first frame has run.
		Assert.True(music.isPlaying);
		M("MusicBtn");
		Assert.Equal((0, false, "Off"), (I(MUSIC_STATE), music.isPlaying, p.musicLabel.text));
		M("MusicBtn");
		Assert.Equal((1, true, "On"), (I(MUSIC_STATE), music.isPlaying, p.musicLabel.text));
		M("SoundBtn");
		Assert.Equal((0, "Off"), (I(SOUND_STATE), p.soundLabel.text));
		// Turning sound back on plays no one-shot, so the count taken while it was off is
		// unchanged.
		int shots = Sound.oneShots.Count;
		M("SoundBtn");
		Assert.Equal((1, "On", shots), (I(SOUND_STATE), p.soundLabel.text, Sound.oneShots.Count));
		// ControlBtn flips SENSOR_CONTROL_MODE between 0, shown as Touch, and 1, shown as Sensor.
		M("ControlBtn");
		Assert.Equal((1, "Sensor"), (I(SENSOR_CONTROL_MODE), p.controlLabel.text));
		M("ControlBtn");
		Assert.Equal((0, "Touch"), (I(SENSOR_CONTROL_MODE), p.controlLabel.text));
	}

	[Fact]
	public void LanguageButtonMovesToNextShippedLanguageAndRenamesMissions()
	{
		Scene.Reset();
		MainPage p = Menu();
		Scene.Add<UniversalBarManager>("Bar");
		// A Pirate.txt placed under Resources/Localization beside the test binary becomes the next
		// language; its three keys turn each active mission's second line into "arr".
		string extra = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Localization", "Pirate.txt");
		File.WriteAllLines(extra, new[] { "in one game = arr", "over several games = arr", "in total = arr" });
		try
		{
			M("LanguageBtn");
			Assert.Equal(("Pirate", 1, "Pirate"), (Localization.language, P.LanguageID, p.languageLabel.text));
			Assert.All(MissionModelCal.INSTANCE.ActiveMissions(), m => Assert.Equal("arr", m.secondLine));
			// The next click wraps back to English, ID 0, and the mission lines lose the Pirate
			// text.
			M("LanguageBtn");
			Assert.Equal(("English", 0), (p.languageLabel.text, P.LanguageID));
			Assert.DoesNotContain(MissionModelCal.INSTANCE.ActiveMissions(), m => m.secondLine == "arr");
		}
		finally
		{
			// The file and the static language are restored even when an assertion fails, so later
			// tests see English only.
			File.Delete(extra);
			Localization.language = "English";
		}
	}

	[Fact]
	public void FacebookButtonLogsInOrOutByItsLabel()
	{
		Scene.Reset();
		FacebookGraph.localUserId = "77";
		MainPage p = Menu();
		p.SetFaceBookLoginOrLogout();
		// With localUserId "77", the first click logs in and stores that ID; the second logs out,
		// clearing the ID and closing the session.
		M("FacebookBtn");
		Assert.Equal(("Logout", "77"), (p.facebookLabel.text, P.FacebookID));
		M("FacebookBtn");
		Assert.Equal(("Login", "", false), (p.facebookLabel.text, P.FacebookID, FacebookGraph.sessionOpen));
	}

	static UniversalBarManager Bar()
	{
		Audio();
		UniversalBarManager m = Scene.Add<UniversalBarManager>("Bar");
		// Every public field whose name ends in DialogView gets a child of that name, which Open
		// then lists; each of the four flying prefabs gets a target under the bar.
		foreach (var f in typeof(UniversalBarManager).GetFields().Where(f => f.Name.EndsWith("DialogView"))) f.SetValue(m, Scene.Make(f.Name, m.gameObject));
		m.flyingPrefabs = new[] { "Coin", "Diamond", "Heart", "Star" }.Select(n => Scene.Make("Fly" + n)).ToArray();
		m.flyingTargets = m.flyingPrefabs.Select(f => Scene.Make("To", m.gameObject)).ToArray();
		m.fromBuyHeart = Scene.Make("FromHeart", m.gameObject);
		m.ShowDialogViewWithName(false, "");
		return m;
	}

	/// <summary>
	/// Comma-joined names of the bar's active children ending in "View", empty when no dialog is
	/// open.
	/// </summary>
	static string Open(UniversalBarManager m) { return string.Join(",", m.transform.Cast<Transform>().Where(d => d.gameObject.activeSelf && d.name.EndsWith("View")).Select(d => d.name)); }

	[Fact]
	public void BarButtonsOpenAndCloseDialogs()
	{
		Scene.Reset();
		UniversalBarManager m = Bar();
		TaskLoader.Instance.calls.Clear();
		U("addHeartBtn");
		// The heart button opens the heart dialog and asks TaskLoader for IncreaseGameSession
		// exactly once.
		Assert.Equal(("HeartDialogView", "IncreaseGameSession"), (Open(m), TaskLoader.Instance.calls.Single()));
		U("groupCoinBtn");
		// Opening another dialog closes the one before, since Open lists just one each time.
		Assert.Equal("CoinDialogView", Open(m));
		U("addDiamondBtn");
		Assert.Equal("DiamondDialogView", Open(m));
		U("CloseBtn");
		Assert.Equal(("", "close"), (Open(m), Shot));
		P.SetInfo(UNLIMITED_HEART, 1);
		// With unlimited hearts the heart group opens no dialog.
		U("groupHeartBtn");
		Assert.Equal("", Open(m));
	}

	[Fact]
	public void BarTradesDiamondsForHeartsAndCoinsOrOpensDiamondShop()
	{
		Scene.Reset();
		UniversalBarManager m = Bar();
		P.SetInfo(DIAMOND, 16);
		U("X5HeartBtn");
		// From 16 diamonds, five hearts cost 5 and play the coin sound, and the flying heart copy
		// is gone a second later.
		Assert.Equal((11, 5, "coin"), (I(DIAMOND), I(HEART), Shot));
		bool flying = GameObject.Find("FlyHeart(Clone)") != null;
		Scene.Seconds(1);
		Assert.Equal((true, null), (flying, GameObject.Find("FlyHeart(Clone)")));
		// The buy button's parent name picks the pack: "Coin 2" turns 10 diamonds into 1000 coins,
		// 11 to 1, while "Coin 3" with 1 diamond left opens the diamond shop instead.
		U("Buy Coin Button", Scene.Make("Coin 2", m.gameObject));
		Assert.Equal((1, 1000, "", true), (I(DIAMOND), I(COIN), Open(m), GameObject.Find("FlyCoin(Clone)") != null));
		U("Buy Coin Button", Scene.Make("Coin 3", m.gameObject));
		Assert.Equal((1, 1000, "DiamondDialogView"), (I(DIAMOND), I(COIN), Open(m)));
		U("CloseBtn");
		// Five hearts with 1 diamond likewise open the diamond shop and change nothing.
		U("X5HeartBtn");
		Assert.Equal((1, 5, "DiamondDialogView"), (I(DIAMOND), I(HEART), Open(m)));
	}

	[Fact]
	public void StatusBarShowsSavedTotalsAndEachChange()
	{
		Scene.Reset();
		P.SetInfo(COIN, 40);
		P.SetInfo(DIAMOND, 12);
		UniversalBarManager m = Bar();
		m.tag = "UniversalBar";
		StatusBarScript s = Scene.Wire(m.gameObject.AddComponent<StatusBarScript>());
		Scene.Frames(1);
		// The labels show the saved 40 coins and 12 diamonds after the first frame and follow the
		// "Coin 2" trade to 1040 and 2 without another frame.
		Assert.Equal(("40", "12"), (s.StatusBarCoinLabel.text, s.StatusBarDiamondLabel.text));
		U("Buy Coin Button", Scene.Make("Coin 2", m.gameObject));
		Assert.Equal(("1040", "2"), (s.StatusBarCoinLabel.text, s.StatusBarDiamondLabel.text));
	}

	[Fact]
	public void BarBuysThroughBillingWhichStaysUnpaid()
	{
		Scene.Reset();
		UniversalBarManager m = Bar();
		GoogleIAB.calls.Clear();
		U("Buy Diamond Button", Scene.Make("Diamond 3", m.gameObject));
		U("UnlimitedHeartBtn");
		// The last eight characters of each purchase call give the product ids: the third diamond
		// pack ends in .iap.003, unlimited hearts in .iap.203.
		Assert.Equal(new[] { ".iap.003", ".iap.203" }, GoogleIAB.calls.Select(c => c.Substring(c.Length - 8)));
		Assert.All(GoogleIAB.calls, c => Assert.StartsWith("purchaseProduct ", c));
		// No purchase result comes back, so a second later there are still no diamonds and no
		// unlimited hearts.
		Scene.Seconds(1);
		Assert.Equal((0, false), (I(DIAMOND), P.IsUnlimitedHeartMode()));
	}

	[Fact]
	public void BarSharesScoreAndLogsRevive()
	{
		Scene.Reset();
		Bar();
		EatCandy.score = 1234;
		TwitterPlugin.postedStatuses.Clear();
		U("ShareTwittterBtn");
		Assert.Contains("1234", TwitterPlugin.postedStatuses.Single());
		// With an open session and both permissions granted, the Facebook share posts once with
		// the score in its description.
		FacebookGraph.sessionOpen = true;
		FacebookGraph.grantedPermissions.AddRange(new[] { "email", "publish_actions" });
		FacebookGraph.wallPosts.Clear();
		U("ShareFacebookBtn");
		Assert.Contains("1234", FacebookGraph.wallPosts.Single()["description"]);
		FlurryAgent.Instance.calls.Clear();
		U("ReviceBtn");
		Assert.Equal(new[] { "logEvent Life Reduced", "onPageView" }, FlurryAgent.Instance.calls);
		// The score and session are static, so they are reset for later tests.
		EatCandy.score = 0;
		FacebookGraph.sessionOpen = false;
	}

	[Fact]
	public void StageSelectorTitlesTheCentredStageAndWraps()
	{
		Scene.Reset();
		UIPanel panel = Scene.Add<UIPanel>("Panel");
		panel.transform.localPosition = new Vector3(5.682861f, -9.874953f, 0);
		panel.clipRange = new Vector4(-5.14f, 0, 640, 400);
		GameObject grid = Scene.Make("Grid", panel.gameObject);
		UICenterOnChild center = grid.AddComponent<UICenterOnChild>();
		// Stages sit 638 apart from x -5.14, and the panel offset and 640-wide clip start the view
		// on stage 1.
		for (int i = 0; i < 7; i++) Scene.Make("Stage", grid).transform.localPosition = new Vector3(-5.14f + 638f * i, 0, 0);
		StageSelector s = grid.AddComponent<StageSelector>();
		s.levelSelector = panel;
		s.dragPanel = panel.gameObject.AddComponent<UIDraggablePanel>();
		s.stageLabel = L(grid);
		Scene.Frames(1);
		Assert.Equal((1, "Stage 1"), (StageSelector.currenStage, s.stageLabel.text));
		foreach (var (dx, stage) in new[] { (1316f, 3), (-1676f, 7), (400f, 1) })
		{
			// Moving the panel left by dx while moving the clip centre right by dx shifts the view
			// dx along the grid: 1316 is a little over two stages, so stage 3; -1676 is about 2.6
			// stages back, past stage 1, and reads 7; 400 more returns to stage 1.
			panel.transform.localPosition -= new Vector3(dx, 0, 0);
			panel.clipRange.x += dx;
			if (stage == 3) center.Recenter();
			Scene.Seconds(2);
			Assert.Equal((stage, "Stage " + stage), (StageSelector.currenStage, s.stageLabel.text));
		}
	}

	[Fact]
	public void AnimationPopupSettlesAndShowsCloseButton()
	{
		Scene.Reset();
		AnimationPopup a = Scene.Add<AnimationPopup>("Popup");
		a.closeButton = Scene.Make("Close", a.gameObject);
		a.closeButton.SetActive(false);
		a.SendMessage("PlayAnimation");
		// Half a second in, the close button is still hidden; by two seconds the popup is at scale
		// 1 and the button shows at scale 10.
		Scene.Seconds(0.5f);
		Assert.False(a.closeButton.activeSelf);
		Scene.Seconds(1.5f);
		Assert.Equal((new Vector3(1, 1, 1), true, new Vector3(10, 10, 1)), (a.transform.localScale, a.closeButton.activeSelf, a.closeButton.transform.localScale));
	}

	[Fact]
	public void PopupsReachBillingAndPlayServicesThenDismiss()
	{
		Scene.Reset();
		Audio();
		GPopupScript g = Scene.Add<GPopupScript>("G");
		g.gameObject.SetActive(false);
		g.Show();
		Assert.True(g.gameObject.activeSelf);
		g.Dismiss();
		// Dismissing hides the popup without playing a sound.
		Assert.Equal((false, 0), (g.gameObject.activeSelf, Sound.oneShots.Count));

		GoogleIAB.calls.Clear();
		GoogleIABManager.IsRestoreTransactionRequested = false;
		PopupConfirmScript c = Scene.Add<PopupConfirmScript>("Confirm");
		c.SendMessage("OnBtnYesClicked");
		// Yes requests a restore, sends one billing call with ten comma-separated entries, hides
		// the popup and grants no diamonds.
		Assert.Equal((true, 10, false, 0), (GoogleIABManager.IsRestoreTransactionRequested, GoogleIAB.calls.Single().Split(',').Length, c.gameObject.activeSelf, I(DIAMOND)));

		PlayGameServices.calls.Clear();
		PopupGameCenterScript pg = Scene.Add<PopupGameCenterScript>("GameCenter");
		pg.SendMessage("OnBtnLeaderBoardClicked");
		pg.SendMessage("OnBtnAchievementClicked");
		pg.SendMessage("OnBtnLogoutClicked");
		// The three buttons reach Play Services in click order and the popup ends hidden.
		Assert.Equal("showLeaderboards showAchievements signOut False", string.Join(" ", PlayGameServices.calls) + " " + pg.gameObject.activeSelf);

		GameObject mode = Scene.Make("Mode");
		mode.SetActive(false);
		CandyPopupModeScript cm = mode.AddComponent<CandyPopupModeScript>();
		cm.mBuyContainer = Scene.Make("Buy");
		mode.SetActive(true);
		bool shown = cm.mBuyContainer.activeSelf;
		mode.SetActive(false);
		// The buy container is hidden while the mode popup is active and shown again once it is
		// deactivated.
		Assert.Equal((false, true), (shown, cm.mBuyContainer.activeSelf));
	}

	[Fact]
	public void BillingStartsSessionQueriesProductsAndEndsOnQuit()
	{
		Scene.Reset();
		GoogleIAB.calls.Clear();
		FlurryAgent.Instance.calls.Clear();
		Scene.Add<GameInAppBilling>("Billing");
		// Adding the component calls init at once; after a frame a second call with seven
		// comma-separated entries follows and Flurry starts a session, which quitting ends.
		Assert.StartsWith("init ", GoogleIAB.calls.Single());
		Scene.Frames(1);
		Assert.Equal(7, GoogleIAB.calls[1].Split(',').Length);
		Assert.StartsWith("onStartSession", FlurryAgent.Instance.calls.Single());
		Application.Quit();
		Assert.Equal("onEndSession", FlurryAgent.Instance.calls.Last());
	}

	[Fact]
	public void SoundsPlayOnlyWhileSoundStateIsOne()
	{
		Scene.Reset();
		AudioManager a = Audio();
		P.SetInfo(SOUND_STATE, 0);
		// With SOUND_STATE 0 neither a one-shot nor SetAndPlayClip makes a sound; back at 1,
		// SetAndPlayClip plays on the score source.
		a.PlayOneShotWithClip(a.coin_blast_1);
		a.SetAndPlayClip(a.coin_blast_1);
		Assert.Equal((0, false), (a.audioSourceSound.oneShots.Count, a.audioSourceScore.isPlaying));
		P.SetInfo(SOUND_STATE, 1);
		a.SetAndPlayClip(a.coin_blast_1);
		Assert.True(a.audioSourceScore.isPlaying);
	}
}
