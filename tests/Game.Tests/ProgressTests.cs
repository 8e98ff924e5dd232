/*
 * Tests for stored player progress, statistics counters, the experience curve, level-up rewards,
 * skin bonuses and missions, all run against the game's lazily created singletons. Each test
 * starts with Scene.Reset, so no singleton or engine state carries over from an earlier test.
 * Fresh<T> nulls one singleton so the next read through P, S or M rebuilds it from PlayerPrefs,
 * which is how a restart is simulated. Rounds are played with Scene.Game, Scene.Treat and
 * Scene.Eat, and time moves only through Scene.Frames and Scene.Seconds. Static switches such as
 * GameManager.modeGame must be set before the counting they affect.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	/// <summary>
	/// P, S and M read INSTANCE on every access and never cache it, so after Fresh&lt;T&gt; they
	/// return the rebuilt object rather than the dropped one.
	/// </summary>
	static PlayerInfo P { get { return PlayerInfo.INSTANCE; } }

	static StatisticModel S { get { return StatisticModel.INSTANCE; } }

	static MissionModelCal M { get { return MissionModelCal.INSTANCE; } }

	// Drops a singleton but keeps PlayerPrefs, as a restart of the game would.
	static void Fresh<T>()
	{
		// This reaches the private static field by its exact name; a type without an "mInstance"
		// field makes GetField return null, and SetValue then throws.
		typeof(T).GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	static float Amount(STCountType c, STRangeType r)
	{
		return S.GetAmountFromCountType(c, r);
	}

	static MissionInfo Mission(STCountType c)
	{
		// This returns null when no active mission counts that type, and callers then fail on
		// first use; the config gives each count type at most one mission (asserted at 248).
		return M.ActiveMissions().Find(m => m.countType == c);
	}

	static MissionDialogAnimation Dialog()
	{
		// The "GameManager" object and its MissionDialogAnimation come from Scene.Game, so call
		// this only after it. The dialog and label are replaced with fresh objects, and the dialog
		// is hidden so a later activation can be observed.
		MissionDialogAnimation dialog = GameObject.Find("GameManager").GetComponent<MissionDialogAnimation>();
		dialog.missionDialog = Scene.Make("Dialog");
		dialog.missionLabel = Scene.Add<UILabel>("Label", dialog.missionDialog);
		dialog.missionDialog.SetActive(false);
		return dialog;
	}

	[Fact]
	public void StoreKeepsValuesForANewPlayerInfoAndCashIsDiamond()
	{
		Scene.Reset();
		Assert.Equal(1, P.GetInfo(PlayerInfo.InfoType.LEVEL));
		P.SetInfo(PlayerInfo.InfoType.DIAMOND, 10);
		// DIAMOND was set to 10 and CASH is lowered by 4, and both read 6 after the restart, so
		// the two info types share one stored value.
		P.DecInfo(PlayerInfo.InfoType.CASH, 4, true);
		P.IncInfo(PlayerInfo.InfoType.COIN, 300, false);
		P.LanguageID = 2;
		P.FacebookID = "42";
		P.LevelExp = 700;
		// Only PlayerPrefs survive this, so every read below shows what was stored, not what was
		// cached.
		Fresh<PlayerInfo>();
		Assert.Equal(6, P.GetInfo(PlayerInfo.InfoType.DIAMOND));
		Assert.Equal(6, P.GetInfo(PlayerInfo.InfoType.CASH));
		Assert.Equal(300, P.GetInfo(PlayerInfo.InfoType.COIN));
		Assert.Equal(2, P.LanguageID);
		Assert.Equal("42", P.FacebookID);
		Assert.Equal(700, P.LevelExp);
	}

	[Fact]
	public void UIActionRunsOnChangeUntilRemovedAndModesFollowTheirInfo()
	{
		Scene.Reset();
		int runs = 0;
		P.SetUIAction(PlayerInfo.InfoType.NO_ADS, () => runs++);
		Assert.False(P.IsNoAdsMode());
		// Setting the same value twice runs the action once: 1 run, not 2, so the action fires
		// only when the value changes.
		P.SetInfo(PlayerInfo.InfoType.NO_ADS, 1);
		P.SetInfo(PlayerInfo.InfoType.NO_ADS, 1);
		Assert.Equal(1, runs);
		Assert.True(P.IsNoAdsMode());
		P.RemoveUIAction(PlayerInfo.InfoType.NO_ADS);
		// After removal a real change (1 to 0) still leaves runs at 1.
		P.SetInfo(PlayerInfo.InfoType.NO_ADS, 0);
		Assert.Equal(1, runs);
		Assert.False(P.IsUnlimitedHeartMode());
		P.SetInfo(PlayerInfo.InfoType.UNLIMITED_HEART, 1);
		Assert.True(P.IsUnlimitedHeartMode());
	}

	[Fact]
	public void RefreshStatusBarWritesTotalsIntoTheTaggedBar()
	{
		Scene.Reset();
		StatusBarScript bar = Scene.Add<StatusBarScript>("Bar");
		// RefreshStatusBar finds the bar only by this tag; CASH is written to the diamond label.
		bar.tag = "UniversalBar";
		bar.StatusBarCoinLabel = Scene.Add<UILabel>("Coin", bar.gameObject);
		bar.StatusBarDiamondLabel = Scene.Add<UILabel>("Diamond", bar.gameObject);
		P.SetInfo(PlayerInfo.InfoType.COIN, 120);
		P.SetInfo(PlayerInfo.InfoType.CASH, 7);
		P.RefreshStatusBar();
		Assert.Equal("120", bar.StatusBarCoinLabel.text);
		Assert.Equal("7", bar.StatusBarDiamondLabel.text);
	}

	[Fact]
	public void FinishingAGameAddsXpAndRaisesTheLevelOnce()
	{
		Scene.Reset();
		LevelExpCalculator calc = LevelExpCalculator.INSTANCE;
		// With currenLevel 0 a game earns 200 XP, and the first argument (99 here, 0 below) leaves
		// that unchanged. At level 1, 200 XP shows as 50 percent.
		calc.FinishGameWithEndlessLevel(99, 0);
		Assert.Equal(200, P.LevelExp);
		Assert.Equal(1, P.GetInfo(PlayerInfo.InfoType.LEVEL));
		Assert.Equal(50, calc.CurrentExperiencePercentageInteger());
		GameManager.currenLevel = 12;
		// With currenLevel 12 the same call earns 400, so LevelExp goes from 200 to 600 and the
		// level rises to 2, and 600 shows as 33 percent.
		calc.FinishGameWithEndlessLevel(0, 0);
		Assert.Equal(600, P.LevelExp);
		Assert.Equal(2, P.GetInfo(PlayerInfo.InfoType.LEVEL));
		Assert.Equal(1f, calc.PreviousLevelExp);
		Assert.Equal(33, calc.CurrentExperiencePercentageInteger());
		// The second argument is added on top of the base XP; 5000 extra is enough for exactly one
		// more level here.
		calc.FinishGameWithEndlessLevel(0, 5000);
		Assert.Equal(3, P.GetInfo(PlayerInfo.InfoType.LEVEL));
		// PreviousLevelExp holds the level the player had before the last level-up, as a float: 1
		// after reaching 2, and 2 after reaching 3.
		Assert.Equal(2f, calc.PreviousLevelExp);
	}

	[Fact]
	public void LevelTenCostsSixteenHundredOnTopOfTheEarlierLevels()
	{
		Scene.Reset();
		P.SetInfo(PlayerInfo.InfoType.LEVEL, 10);
		// Level 10 starts at 8400 XP and spans 1600, so 8400 + 800 is halfway through it, which
		// gives 50 percent.
		P.LevelExp = 8400 + 800;
		Assert.Equal(50, LevelExpCalculator.INSTANCE.CurrentExperiencePercentageInteger());
		P.LevelExp = 9999;
		// This adds 200 base XP with 200 subtracted, so LevelExp stays at 9999, one below the
		// 10000 needed for level 11. At -199 it reaches exactly 10000, and that is enough.
		LevelExpCalculator.INSTANCE.FinishGameWithEndlessLevel(0, -200);
		Assert.Equal(10, P.GetInfo(PlayerInfo.InfoType.LEVEL));
		LevelExpCalculator.INSTANCE.FinishGameWithEndlessLevel(0, -199);
		Assert.Equal(11, P.GetInfo(PlayerInfo.InfoType.LEVEL));
	}

	[Theory]
	[InlineData(2, 400, 1, 0)]
	[InlineData(3, 0, 1, 5)]
	[InlineData(10, 1000, 5, 0)]
	[InlineData(30, 1000, 5, 5)]
	public void LevelUpRewards(int level, int coins, int diamonds, int hearts)
	{
		RewardsInfo r = LevelExpCalculator.INSTANCE.RewardsForLevelUpCharacterLevel(level);
		// Each data row gives the coins, diamonds and hearts paid for reaching that character
		// level; they are compared as floats because the reward fields are floats.
		Assert.Equal(new float[] { coins, diamonds, hearts }, new float[] { r.coins, r.diamonds, r.hearts });
	}

	[Fact]
	public void SkinBonusesNeedTheirSkinAndTournament()
	{
		Scene.Reset();
		LevelExpCalculator calc = LevelExpCalculator.INSTANCE;
		calc.SetSelectedSkin("level");
		// The "level" skin gives no XP bonus outside tournament mode (modeGame 0).
		Assert.Equal(0f, calc.GetSkinXPBonusPercent());
		GameManager.modeGame = 1;
		// The bonus is random, so it is sampled 20 times, and each sample must fall between 0.4
		// and 1.2.
		for (int i = 0; i < 20; i++)
		{
			Assert.InRange(calc.GetSkinXPBonusPercent(), 0.4f, 1.2f);
		}
		// A skin gives only its own kind of bonus: "level" gives XP and no coin bonus, and "gold"
		// gives coins and no XP bonus.
		Assert.Equal(0f, CoinModel.INSTANCE.GetSkinCoinBonusPercent());
		calc.SetSelectedSkin("gold");
		Assert.Equal(0f, calc.GetSkinXPBonusPercent());
		Assert.InRange(CoinModel.INSTANCE.GetSkinCoinBonusPercent(), 0.4f, 1.2f);
		GameManager.modeGame = 0;
		// The coin bonus also needs tournament mode; back in mode 0 it is 0.
		Assert.Equal(0f, CoinModel.INSTANCE.GetSkinCoinBonusPercent());
	}

	[Fact]
	public void CoinsInLevelAreTheCoinsOfTheRound()
	{
		Scene.Reset();
		EatCandy mouth = Scene.Game();
		// Candies are eaten only after one frame, so the scene's scripts have started first; the
		// same order is used in every round below.
		Scene.Frames(1);
		Scene.Eat(mouth, Scene.Treat(CandyTypeTable.CandyYellow));
		Scene.Eat(mouth, Scene.Treat(CandyTypeTable.CandyYellow));
		// Two yellow candies give 2 coins, and GetCoinsInLevel reports this same round count.
		Assert.Equal(2, EatCandy.mCoin);
		Assert.Equal(2, CoinModel.INSTANCE.GetCoinsInLevel());
	}

	[Fact]
	public void EatingCompletesAMissionWithoutDisturbingTheList()
	{
		Scene.Reset();
		GameManager.modeGame = 1;
		EatCandy mouth = Scene.Game();
		MissionDialogAnimation dialog = Dialog();
		UILabel label = dialog.missionLabel;
		List<MissionInfo> before = new List<MissionInfo>(M.ActiveMissions());
		MissionInfo candies = Mission(STCountType.COUNT_CANDIES);
		// The target is lowered to 2, so the second candy completes the mission.
		candies.amount = 2;
		Scene.Frames(1);
		Scene.Eat(mouth, Scene.Treat(CandyTypeTable.CandyYellow));
		Assert.False(candies.status);
		Scene.Eat(mouth, Scene.Treat(CandyTypeTable.CandyYellow));
		Assert.True(candies.status);
		Assert.Equal("Eat 2 candies", label.text);
		Assert.True(dialog.missionDialog.activeSelf);
		// Completing a mission while eating must not reorder or replace the active list; the list
		// copied before the round still equals the current one.
		Assert.Equal(before, M.ActiveMissions());
		// The label is cleared so a repeated announcement would show; after a third candy it stays
		// empty, so a completed mission is announced only once.
		label.text = "";
		Scene.Eat(mouth, Scene.Treat(CandyTypeTable.CandyYellow));
		Assert.Equal("", label.text);
		// The mission dialog hides itself about two seconds after it is shown.
		Scene.Seconds(2.1f);
		Assert.False(dialog.missionDialog.activeSelf);
	}

	[Fact]
	public void TotalsAlwaysAdvanceAndMissionRangesOnlyInTournament()
	{
		Scene.Reset();
		EatCandy mouth = Scene.Game();
		Candy missed = Scene.Treat(CandyTypeTable.CandyYellow);
		Scene.Frames(1);
		Scene.Eat(mouth, Scene.Treat(CandyTypeTable.CandyRed));
		// Moving the untouched candy far below the screen makes the next frame count it as a miss.
		missed.transform.localPosition = new Vector3(0, -1000, 0);
		Scene.Frames(1);
		Assert.Equal(1f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_TOTAL));
		// One red candy counts both as a candy and as a power candy.
		Assert.Equal(1f, Amount(STCountType.COUNT_POWER_CANDIES, STRangeType.RANGE_TOTAL));
		Assert.Equal(1f, Amount(STCountType.COUNT_CANDY_MISSES, STRangeType.RANGE_TOTAL));
		// Outside tournament mode only RANGE_TOTAL advances; the game-start and mission-start
		// ranges stay at 0.
		Assert.Equal(0f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_GAME_START));
		Assert.Equal(0f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_MISSION_START));
		GameManager.modeGame = 1;
		// Once modeGame is 1, the same call advances all three ranges by 1.
		S.AddAmount(1f, STCountType.COUNT_CANDIES);
		Assert.Equal(2f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_TOTAL));
		Assert.Equal(1f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_GAME_START));
		Assert.Equal(1f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_MISSION_START));
	}

	[Fact]
	public void SecondsAndDistanceAreBufferedAndPointCandiesNotTracked()
	{
		Scene.Reset();
		S.AddAmount(0.5f, STCountType.COUNT_SECONDS_PLAYED);
		S.AddAmount(0.7f, STCountType.COUNT_SECONDS_PLAYED);
		// 0.5 + 0.7 = 1.2 seconds are still held back, so the stored total reads 0. Adding 0.3
		// flushes the whole 1.5 at once.
		Assert.Equal(0f, Amount(STCountType.COUNT_SECONDS_PLAYED, STRangeType.RANGE_TOTAL));
		S.AddAmount(0.3f, STCountType.COUNT_SECONDS_PLAYED);
		Assert.Equal(1.5f, Amount(STCountType.COUNT_SECONDS_PLAYED, STRangeType.RANGE_TOTAL), 3);
		S.AddAmount(0.12f, STCountType.COUNT_RUN_DISTANCE);
		// Distance is buffered the same way: 0.12 is held back, and after adding 0.05 the whole
		// 0.17 is stored.
		Assert.Equal(0f, Amount(STCountType.COUNT_RUN_DISTANCE, STRangeType.RANGE_TOTAL));
		S.AddAmount(0.05f, STCountType.COUNT_RUN_DISTANCE);
		Assert.Equal(0.17f, Amount(STCountType.COUNT_RUN_DISTANCE, STRangeType.RANGE_TOTAL), 3);
		S.AddAmount(5f, STCountType.COUNT_POINT_CANDIES_NON_TRACKED);
		// This count type is never stored, so 5 added reads back as 0.
		Assert.Equal(0f, Amount(STCountType.COUNT_POINT_CANDIES_NON_TRACKED, STRangeType.RANGE_TOTAL));
	}

	[Fact]
	public void NewMissionsTakeTargetsRewardsAndLinesFromConfig()
	{
		Scene.Reset();
		// Expected targets per count type: index 0 for missions over one game (RANGE_GAME_START),
		// and index 1 for missions over several games.
		var perPoint = new Dictionary<STCountType, float[]>
		{
			{ STCountType.COUNT_CANDIES, new float[] { 50, 200 } },
			{ STCountType.COUNT_POWER_CANDIES, new float[] { 3, 10 } },
			{ STCountType.COUNT_CANDY_MISSES, new float[] { 10, 40 } }
		};
		List<MissionInfo> missions = M.ActiveMissions();
		Assert.Equal(3, missions.Count);
		Assert.Equal(3, new HashSet<STCountType>(missions.ConvertAll(m => m.countType)).Count);
		foreach (MissionInfo m in missions)
		{
			bool oneGame = m.rangeType == STRangeType.RANGE_GAME_START;
			Assert.Equal(perPoint[m.countType][oneGame ? 0 : 1], m.amount);
			// The target number appears with a space on each side inside the first line of text.
			Assert.Contains(" " + m.amount + " ", m.firstLine);
			Assert.Equal(oneGame ? "in one game" : "over several games", m.secondLine);
			// A new player's missions pay 100–150 coins and XP and at most 1 diamond.
			Assert.InRange(m.coins, 100, 150);
			Assert.InRange(m.xp, 100, 150);
			Assert.InRange(m.diamonds, 0, 1);
			Assert.False(m.status);
		}
	}

	[Fact]
	public void CompletedMissionIsCountedRemovedAndReplacedAtItsIndex()
	{
		Scene.Reset();
		Scene.Make("GameManager");
		GameManager.modeGame = 1;
		// Index 1 is used so the test can check that the replacement returns to the same slot.
		MissionInfo old = M.ActiveMissions()[1];
		string name = MissionDataV2.INSTANCE.CountTypeStringFromCountType(old.countType);
		old.amount = 1;
		S.AddAmount(1f, old.countType);
		M.FindOrUpdateActiveMissionNamesAndStatus();
		Assert.True(old.status);
		// The completed count is raised before the mission is removed; the replacement's higher
		// coin range (150–200 at 279) follows from it.
		M.IncreaseAmountCompletedForMissionName(name);
		Assert.Equal(1, M.RemoveActiveMissionName(name));
		// A second removal of the same name finds nothing and returns -1.
		Assert.Equal(-1, M.RemoveActiveMissionName(name));
		MissionInfo next = M.CreateNewMissionInfo();
		// The removed mission's count type is the one left free, so the new mission takes it.
		Assert.Equal(old.countType, next.countType);
		Assert.InRange(next.coins, 150, 200);
		M.AddNewMissionAtIndex(next, 1);
		Assert.Same(next, M.ActiveMissions()[1]);
		Assert.Equal(3, M.ActiveMissions().Count);
		// The replacement's range counter starts at 0, while the lifetime total keeps the 1
		// already counted.
		Assert.Equal(0f, Amount(old.countType, next.rangeType));
		Assert.Equal(1f, Amount(old.countType, STRangeType.RANGE_TOTAL));
		// The results screen still flies the completed mission's rewards after it was replaced.
		Assert.Same(old, M.ActiveMissionNamesAndStatus()[1]);
		M.FindOrUpdateActiveMissionNamesAndStatus();
		Assert.Same(next, M.ActiveMissionNamesAndStatus()[1]);
		Assert.False(next.status);
	}

	[Fact]
	public void OneGameCountersStartAgainWithEachRoundAfterARestartToo()
	{
		Scene.Reset();
		GameManager.modeGame = 1;
		MissionInfo candies = Mission(STCountType.COUNT_CANDIES);
		// Forced to a one-game range with an unreachable target, so this mission's counter is kept
		// for the whole loop.
		candies.rangeType = STRangeType.RANGE_GAME_START;
		candies.amount = 100;
		for (int round = 0; round < 2; round++)
		{
			EatCandy mouth = Scene.Game();
			Scene.Frames(1);
			for (int i = 0; i < 5; i++) Scene.Eat(mouth, Scene.Treat(CandyTypeTable.CandyYellow));
			// Each round saves the statistics, drops the model and loads the menu, as a quit and
			// restart between rounds would.
			S.SaveMissionToSDCard();
			Fresh<StatisticModel>();
			Application.LoadLevel("Menu");
		}
		// Each round ate 5 candies: the game-start range counts only the last round (5), while the
		// mission-start range and the total count both rounds (10).
		Assert.Equal(5f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_GAME_START));
		Assert.Equal(10f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_MISSION_START));
		Assert.Equal(10f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_TOTAL));
	}

	[Fact]
	public void AmountsAndMissionsSurviveARestart()
	{
		Scene.Reset();
		GameManager.modeGame = 1;
		List<MissionInfo> missions = M.ActiveMissions();
		// Mission 0 is completed before the save, so its status must come back after the restart.
		M.CompleteActiveMissionName(MissionDataV2.INSTANCE.CountTypeStringFromCountType(missions[0].countType));
		S.AddAmount(3f, STCountType.COUNT_CANDIES);
		S.SaveMissionToSDCard();
		Fresh<StatisticModel>();
		Fresh<MissionModelCal>();
		// Clearing one range of a restored count type leaves its other ranges untouched.
		S.ClearCountType(STCountType.COUNT_CANDIES, STRangeType.RANGE_MISSION_START);
		Assert.Equal(3f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_TOTAL));
		Assert.Equal(3f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_GAME_START));
		Assert.Equal(0f, Amount(STCountType.COUNT_CANDIES, STRangeType.RANGE_MISSION_START));
		List<MissionInfo> again = M.ActiveMissions();
		// The missions rebuilt after the restart must match in text, count type, target and coins,
		// in the same order.
		Assert.Equal(missions.ConvertAll(m => m.firstLine + m.countType + m.amount + m.coins), again.ConvertAll(m => m.firstLine + m.countType + m.amount + m.coins));
		Assert.True(again[0].status);
	}
}
