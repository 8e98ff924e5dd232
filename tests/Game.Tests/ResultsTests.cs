using System;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ResultsTests
{
	/// <summary>
	/// Counts how many times either dialog scene is loaded; Begin resets it, since static state
	/// outlives a test.
	/// </summary>
	static int loads;

	static AudioManager Begin()
	{
		Scene.Reset();
		loads = 0;
		// The Facebook score for the round is stored under this user id (checked as scores["u1"]).
		FacebookGraph.localUserId = "u1";
		return Scene.Wire(Scene.Add<AudioManager>("Audio"));
	}

	static EndGameTimeAttackScript TimeAttack(int score, float stars)
	{
		EatCandy.score = score;
		// The round's coins; the coin label later counts up to this 3.
		EatCandy.mCoin = 3;
		GameManager.starForStage = stars;
		// This value is shown on the third star label.
		GameManager.basePointforStar3 = 300;
		EndGameTimeAttackScript s = Scene.Wire(Scene.Add<EndGameTimeAttackScript>("EndGame"));
		// Three children of endStars, one per star; their active flags show how many stars were
		// awarded.
		foreach (string n in new[] { "1", "2", "3" }) Scene.Make(n, s.endStars);
		return s;
	}

	static int Info(PlayerInfo.InfoType t) { return PlayerInfo.INSTANCE.GetInfo(t); }

	/// <summary>
	/// One letter per component: "T" if its GameObject is active and "F" if not, in the order
	/// given.
	/// </summary>
	static string Shown(params Component[] cs) { return string.Concat(cs.Select(c => c.gameObject.activeSelf ? "T" : "F")); }

	static void Until(Func<bool> done)
	{
		// Waits at most 300 frames (five seconds at 60 per second) and then fails if the condition
		// still does not hold.
		for (int i = 0; i < 300 && !done(); i++) Scene.Frames(1);
		Assert.True(done());
	}

	static void Prefab<T>(string name) where T : Component
	{
		// The result screen loads its dialogs as resources under "EndGame/", so each prefab is
		// registered under that path with its fields wired.
		EngineHost.RegisterResource("EndGame/" + name, Scene.Wire(Scene.Add<T>(name)).gameObject);
	}

	// The results scene, the bar with its flying icons, the two dialog scenes and the dialog prefabs.
	internal static EndGameTouramentScript Tourament()
	{
		UniversalBarManager bar = Scene.Wire(Scene.Add<UniversalBarManager>("Bar"));
		bar.tag = "UniversalBar";
		Scene.Wire(bar.gameObject.AddComponent<StatusBarScript>());
		// One prefab and one target per FlyingType value from 0 to 3; the prefab name carries the
		// enum name, so a coin clone is found as "FlyFLYING_COIN(Clone)".
		bar.flyingPrefabs = new GameObject[4];
		bar.flyingTargets = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			bar.flyingPrefabs[i] = Scene.Make("Fly" + (FlyingType)i);
			bar.flyingTargets[i] = Scene.Make("To", bar.gameObject);
		}
		// The plain scene is loaded when no chameleon was unlocked, and the other scene when one
		// was. Both tag their root "EndGameDialogAnimator", so the result screen can find either
		// one.
		EngineHost.RegisterLevel("EndGameDialogNoUnlockedChameleons", () => { loads++; Scene.Add<EndGameDialogAnimator>("Plain").tag = "EndGameDialogAnimator"; });
		EngineHost.RegisterLevel("EndGameDialogWithUnlockedChameleons", () =>
		{
			loads++;
			EndGameDialogAnimatorWithUnlockedChameleons d = Scene.Add<EndGameDialogAnimatorWithUnlockedChameleons>("Chameleons");
			d.tag = "EndGameDialogAnimator";
			// The chameleon variant gets an unlock dialog already in the scene rather than making
			// one from a prefab.
			d.UnlockDialogRoot = Scene.Wire(Scene.Add<EndGameUnlockDialogWithChameleons>("Unlock", d.gameObject)).gameObject;
		});
		Prefab<EndGameUnlockDialog>("EndGameUnlockDialog");
		Prefab<EndGameLevelUpDialogScript>("EndGameLevelUpDialog");
		Prefab<UISprite>("UnlockedCandy");
		Prefab<UISprite>("UnlockedPlace");
		EndGameTouramentScript s = Scene.Wire(Scene.Add<EndGameTouramentScript>("Results"));
		s.tag = "EndGameTouramentRoot";
		// Row 0 reuses the result screen's piranha label and active sprite, so checks on those
		// fields show what mission 0's row does.
		ChangeMissionAnimation row = s.mission0.AddComponent<ChangeMissionAnimation>();
		row.firstLineLabel = s.tourementPiranhaLabel;
		row.completedSprite = s.piranhaSpriteActive.gameObject;
		Scene.Wire(row);
		Scene.Wire(s.mission1.AddComponent<ChangeMissionAnimation>());
		Scene.Wire(s.mission2.AddComponent<ChangeMissionAnimation>());
		return s;
	}

	static CandyItemSavedData Candy(int n, int level)
	{
		CandyItemSavedData d = new CandyItemSavedData { SprName = new ItemSpriteNames("prima-shop-item-candy-" + n, ""), ItemInfo = new CandyShopInfo { characterLevel = level } };
		// Each item starts in the "UNLOCK" state; reaching its character level can change it to
		// "BUY".
		d.Load("candy" + n, "UNLOCK");
		GamePlayConfigs.INSTANCE.CandyItemSavedDatas.Add(d);
		return d;
	}

	static PlaceItemSavedData Place(int level)
	{
		PlaceItemSavedData d = new PlaceItemSavedData { SprName = new ItemSpriteNames("place-2", ""), ItemInfo = new PlaceShopInfo { characterLevel = level } };
		d.Load("place", "UNLOCK");
		GamePlayConfigs.INSTANCE.PlaceItemSavedDatas.Add(d);
		return d;
	}

	static ChameleonSavedData Chameleon(string skin, string state)
	{
		ChameleonSavedData d = new ChameleonSavedData { SprName = new HeroAnimationNames(skin), ItemInfo = new ChameleonShopInfo { characterLevel = 1 } };
		d.Load(skin, state);
		GamePlayConfigs.INSTANCE.ChameleonSavedDatas.Add(d);
		return d;
	}

	[Fact]
	public void TimeAttackResultsCountUpShowStarsAndContinue()
	{
		AudioManager audio = Begin();
		// Language 8 is one of the languages that give the title a scale of 60.
		PlayerInfo.INSTANCE.LanguageID = 8;
		// Set before the screen opens, so the check at 450 shows the screen saving statistics to
		// PlayerPrefs.
		StatisticModel.INSTANCE.SetAmount(7f, STCountType.COUNT_CANDIES, STRangeType.RANGE_TOTAL);
		EndGameTimeAttackScript s = TimeAttack(5, 2.4f);
		s.rewardForLevelUp.coins = 9;
		Scene.Frames(1);
		Assert.Equal(new[] { "ShowPlacement level_complete" }, TaskLoader.Instance.calls);
		Assert.Equal(new[] { "logEvent Game Over screen", "onPageView" }, FlurryAgent.Instance.calls);
		Assert.Equal(7f, PlayerPrefs.GetFloat("COUNT_CANDIES-RANGE_TOTAL"));
		// The screen zeroes the level-up coin reward set just above on its first frame.
		Assert.Equal(0, s.rewardForLevelUp.coins);
		Assert.Equal(new Vector3(60, 60, 1), s.timeAttackEndGameTitleLabel.transform.localScale);
		// The score counts up over the frames: 1, then 3, then 5, and the score sound plays only
		// while it is counting.
		Assert.Equal("1", s.endScoreLabel.text);
		Scene.Frames(2);
		Assert.Equal("3", s.endScoreLabel.text);
		Assert.Equal("3", s.endCoinLabel.text);
		Assert.True(audio.audioSourceScore.isPlaying);
		Scene.Frames(2);
		Assert.Equal("5", s.endScoreLabel.text);
		Assert.False(audio.audioSourceScore.isPlaying);
		// 2.4 stars show two of the three stars; only the third label stays visible, marking the
		// star still to earn.
		Assert.Equal("TTF", Shown(s.endStars.transform.Cast<Transform>().ToArray()));
		Assert.Equal("FFT", Shown(s.starLevel1Label, s.starLevel2Label, s.starLevel3Label));
		Assert.Equal("300", s.starLevel3Label.text);
		Scene.Frames(90);
		// The bar ends at 0.8, the same as 2.4 of 3 stars.
		Assert.Equal(0.8f, s.endProgressBar.sliderValue, 4);
		s.SendMessage("OnBtnContinueClicked");
		Assert.Equal("StageScene", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0f, 10, "FFF", "TTT", 94)]
	[InlineData(3f, 7, "TTT", "FFF", 60)]
	[InlineData(4f, 6, "TTT", "TTT", 94)]
	public void TimeAttackStarsLabelsAndTitleFollowStarCountAndLanguage(float stars, int language, string starsShown, string labelsShown, float scale)
	{
		// With no score to count, the score label shows 0 and the score sound never plays. Stars
		// over 3 (the 4f row) show all three stars and every label, and languages 6 and 10 give
		// scale 94.
		AudioManager audio = Begin();
		PlayerInfo.INSTANCE.LanguageID = language;
		EndGameTimeAttackScript s = TimeAttack(0, stars);
		Scene.Frames(1);
		Assert.Equal(starsShown, Shown(s.endStars.transform.Cast<Transform>().ToArray()));
		Assert.Equal(labelsShown, Shown(s.starLevel1Label, s.starLevel2Label, s.starLevel3Label));
		Assert.Equal(scale, s.timeAttackEndGameTitleLabel.transform.localScale.x);
		Assert.Equal("0", s.endScoreLabel.text);
		Assert.False(audio.audioSourceScore.isPlaying);
	}

	[Fact]
	public void ShareButtonsPostScoreAndLevelLoggingInFirst()
	{
		Begin();
		GameManager.currenLevel = 7;
		EndGameTimeAttackScript s = TimeAttack(500, 0f);
		Scene.Frames(1);
		// With no open session the first click only logs in; the post is made by the second click.
		s.SendMessage("OnBtnShareFBClicked");
		Assert.True(FacebookGraph.sessionOpen);
		Assert.Empty(FacebookGraph.wallPosts);
		s.SendMessage("OnBtnShareFBClicked");
		Assert.Contains("reached level 7 in Toumament mode and scored a whooping 500 points", FacebookGraph.wallPosts.Single()["description"]);
		s.SendMessage("OnBtnShareTwitterClicked");
		Assert.Equal("I just reached level 7 and scored 500 points! Beat that!", TwitterPlugin.postedStatuses.Single());
	}

	[Fact]
	public void TouramentResultsSettleRoundReplaceMissionsFlyRewardsAndShowPopUps()
	{
		Begin();
		GameManager.modeGame = 1;
		// The level-up dialog reads this as "New Score Bonus 25%".
		GameManager.scoreBonus = 0.25f;
		EatCandy.score = 100;
		EatCandy.mCoin = 7;
		PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.LEVEL, 5);
		PlayerInfo.INSTANCE.LevelExp = 3100;
		FacebookGraph.sessionOpen = true;
		FacebookGraph.grantedPermissions.AddRange(new[] { "email", "publish_actions" });
		CandyItemSavedData unlocked = Candy(2, 6), fifth = Candy(5, 1), later = Candy(3, 7);
		PlaceItemSavedData place = Place(6);
		MissionInfo done = MissionModelCal.INSTANCE.ActiveMissions()[0];
		// Mission 0 is completed before the screen opens, so this round pays its coins, diamonds
		// and XP.
		MissionModelCal.INSTANCE.CompleteActiveMissionName(done.countType.ToString());
		EndGameTouramentScript s = Tourament();
		UniversalBarManager bar = UniversalBarManager.INSTANCE;
		// The flying coin for mission 0 starts from this point (checked at 540).
		bar.fromCoinMission1.transform.localPosition = new Vector3(10, 20, 0);
		Scene.Frames(1);

		// Level 5 rises to 6; the XP is 3100 + 200 for the round + the mission's XP, and the coins
		// and diamonds so far are the mission's alone.
		Assert.Equal(new[] { 6, 3300 + done.xp, done.coins, done.diamonds }, new[] { Info(PlayerInfo.InfoType.LEVEL), PlayerInfo.INSTANCE.LevelExp, Info(PlayerInfo.InfoType.COIN), Info(PlayerInfo.InfoType.DIAMOND) });
		Assert.Contains("incrementAchievement LEVEL_UP_ACHIEVEMENT_ID_ANDROID 6", PlayGameServices.calls);
		Assert.Equal("BUY UNLOCK UNLOCK BUY", string.Join(" ", unlocked.State, fifth.State, later.State, place.State));
		// The unlock list has a LEVEL_UP entry with an empty sprite name, followed by the candy
		// and the place, in that order.
		Assert.Equal("LEVEL_UP  CANDY prima-shop-item-candy-2 PLACE place-2", string.Join(" ", s.listUnlockType.Select(u => u.unlockType + " " + u.spriteName)));
		Assert.Equal("6", s.tourementScoreBonusLabel.text);
		Assert.Equal(106, FacebookGraph.scores["u1"]);
		Assert.Equal(done.coins.ToString(), s.tourementCoinPiranhaLabel.text);
		Assert.Equal("TF", Shown(s.piranhaSpriteActive, s.mettersSpriteActive));
		// Within 0.3 seconds mission 0's row is replaced with a new mission, and the row gets a
		// TweenScale.
		Scene.Seconds(0.3f);
		MissionInfo next = MissionModelCal.INSTANCE.ActiveMissions()[0];
		Assert.NotSame(done, next);
		Assert.Equal(next.firstLine, s.tourementPiranhaLabel.text);
		Assert.False(s.piranhaSpriteActive.gameObject.activeSelf);
		Assert.NotNull(s.mission0.GetComponent<TweenScale>());

		Until(() => bar.transform.Find("FlyFLYING_COIN(Clone)") != null);
		Assert.Equal(new Vector3(10, 20, 0), bar.transform.Find("FlyFLYING_COIN(Clone)").localPosition);
		Assert.NotNull(bar.transform.Find("FlyFLYING_STAR(Clone)"));

		Until(() => loads == 1);
		GameObject dialogs = GameObject.Find("Plain");
		EndGameLevelUpDialogScript levelUp = dialogs.GetComponentInChildren<EndGameLevelUpDialogScript>();
		// The level-up dialog shows level 6, the bonus, 100 coins and 1 diamond; after it opens
		// the player has 5 hearts and 100 more coins.
		Assert.Equal("6|New Score Bonus 25%|100|1", string.Join("|", levelUp.levelUpLabel.text, levelUp.leveUpScoreBonusLabel.text, levelUp.leveUpCoinLabel.text, levelUp.leveUpDiamondLabel.text));
		Assert.Equal(new[] { 5, done.coins + 100 }, new[] { Info(PlayerInfo.InfoType.HEART), Info(PlayerInfo.InfoType.COIN) });
		Scene.Frames(60);
		Assert.Equal("106 200 7", string.Join(" ", s.tourementScoreLabel.text, s.tourementStarLabel.text, s.tourementCoinLabel.text));
		Assert.Equal((done.coins + 100).ToString(), bar.GetComponent<StatusBarScript>().StatusBarCoinLabel.text);

		// Each close shows the next pop-up: first the candy unlock, then the place unlock, and
		// after the last one the dialogs are hidden. No further scene is loaded.
		dialogs.SendMessage("OnPopupClosed");
		EndGameUnlockDialog unlock = dialogs.GetComponentInChildren<EndGameUnlockDialog>();
		Assert.False(levelUp.gameObject.activeSelf);
		Assert.Equal("prima-shop-item-candy-2 You unlocked a new candy!", unlock.GetComponentInChildren<UISprite>().spriteName + " " + unlock.UnlockMessageLabel.text);
		dialogs.SendMessage("OnPopupClosed");
		Assert.Equal("place-2 You unlocked a new place!", unlock.GetComponentInChildren<UISprite>().spriteName + " " + unlock.UnlockMessageLabel.text);
		dialogs.SendMessage("OnPopupClosed");
		Assert.False(dialogs.activeSelf);
		Assert.Equal(1, loads);
		s.SendMessage("OnBtnContinueClicked");
		Assert.Equal("TouramentScene", Application.loadedLevelName);
	}

	[Fact]
	public void MissionIsPaidOnTheResultsOfItsOwnRoundOnly()
	{
		Begin();
		GameManager.modeGame = 1;
		PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.LEVEL, 5);
		MissionInfo done = MissionModelCal.INSTANCE.ActiveMissions().Find(m => m.countType == STCountType.COUNT_CANDIES);
		// A target of 1 makes one candy in round 0 complete the mission; round 1 eats nothing.
		done.amount = 1;
		int[] first = null;
		for (int round = 0; round < 2; round++)
		{
			EatCandy mouth = Scene.Game();
			Scene.Frames(1);
			if (round == 0) Scene.Eat(mouth, Scene.Treat(CandyTypeTable.CandyYellow));
			// Loading a level between rounds means the audio and the result screen are built again
			// for each round.
			Application.LoadLevel("Results");
			Scene.Wire(Scene.Add<AudioManager>("Audio"));
			Tourament();
			Scene.Seconds(1f);
			int[] totals = { Info(PlayerInfo.InfoType.COIN), Info(PlayerInfo.InfoType.DIAMOND), PlayerInfo.INSTANCE.LevelExp };
			first = first ?? totals;
		}
		Assert.Equal(200 + done.xp, first[2]);
		// The second result screen adds only its 200 round XP and leaves coins and diamonds
		// unchanged, so the mission pays only after the round that completed it.
		Assert.Equal(new[] { first[0], first[1], first[2] + 200 }, new[] { Info(PlayerInfo.InfoType.COIN), Info(PlayerInfo.InfoType.DIAMOND), PlayerInfo.INSTANCE.LevelExp });
	}

	[Fact]
	public void UnlockedChameleonLoadsChameleonDialogSceneAndUsesItsAssignedDialog()
	{
		Begin();
		GameManager.modeGame = 1;
		ChameleonSavedData gold = Chameleon("gold", "UNLOCK"), owned = Chameleon("green", "BUY");
		Place(1);
		Tourament();
		Until(() => loads == 1);
		// No level was gained, so no achievement call is made.
		Assert.Empty(PlayGameServices.calls);
		// The unlocked chameleon turns to "BUY"; the one already bought stays as it is.
		Assert.Equal("BUY BUY", gold.State + " " + owned.State);
		EndGameUnlockDialogWithChameleons unlock = GameObject.Find("Chameleons").GetComponentInChildren<EndGameUnlockDialogWithChameleons>();
		Assert.True(unlock.HeroBoneAnimation.gameObject.activeSelf);
		Assert.Equal("Run_gold", unlock.HeroBoneAnimation.playingClip);
		Assert.Equal("New chameleon unlocked", unlock.UnlockedLabel.text);
		GameObject.Find("Chameleons").SendMessage("OnPopupClosed");
		// After closing, the place unlock is shown with the hero animation hidden.
		Assert.False(unlock.HeroBoneAnimation.gameObject.activeSelf);
		Assert.Equal("place-2", unlock.GetComponentInChildren<UISprite>().spriteName);
	}

	[Theory]
	[InlineData(0, 1000, 1000)]
	[InlineData(1, 1409, 2210)]
	public void ScoreBonusOnlyInPracticeModeWithFastSkinAddingAtRandom(int mode, int min, int max)
	{
		Begin();
		// In mode 0 the score stays at exactly 1000. In mode 1 with the "fast" skin a random bonus
		// brings it to between 1409 and 2210.
		GameManager.modeGame = mode;
		EatCandy.score = 1000;
		LevelExpCalculator.INSTANCE.SetSelectedSkin("fast");
		EndGameTouramentScript s = Tourament();
		Scene.Seconds(1.5f);
		Assert.InRange(int.Parse(s.tourementScoreLabel.text), min, max);
		// Neither run loads a dialog scene or posts a Facebook score, since no Facebook session
		// was opened.
		Assert.Equal(0, loads);
		Assert.Empty(FacebookGraph.scores);
	}

	[Fact]
	public void DialogHolderMakesEachDialogOnceAndShowsOneAtATime()
	{
		Begin();
		Tourament();
		EndGameDialogAnimator holder = Scene.Add<EndGameDialogAnimator>("Holder");
		// Called repeatedly, the holder makes each dialog only once (two children) and keeps
		// returning the same level-up object.
		holder.ActiveLevelUpDialogRoot();
		GameObject levelUp = holder.GetLevelUpDialogRoot();
		holder.ActiveUnlockDialogRoot();
		holder.ActiveLevelUpDialogRoot();
		Assert.Equal(2, holder.transform.childCount);
		Assert.Same(levelUp, holder.GetLevelUpDialogScript().gameObject);
		// Showing one dialog hides the other: the level-up dialog is active and the unlock dialog
		// is not.
		Assert.Equal("TF", Shown(levelUp.transform, holder.GetUnlockDialogScript().transform));

		EndGameDialogAnimatorWithUnlockedChameleons assigned = Scene.Add<EndGameDialogAnimatorWithUnlockedChameleons>("Assigned");
		assigned.UnlockDialogRoot = Scene.Make("Unlock", assigned.gameObject);
		// The variant uses the unlock root it was given, and showing the level-up dialog hides
		// that root.
		assigned.ActiveUnlockDialogRoot();
		assigned.ActiveLevelUpDialogRoot();
		Assert.False(assigned.UnlockDialogRoot.activeSelf);
	}
}
