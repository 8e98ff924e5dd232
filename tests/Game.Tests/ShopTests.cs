/*
 * Exercises the candy, chameleon, place and special shop tabs end to end in a simulated scene.
 * Shop resets the scene, sets the player's level and currencies, and wires the audio manager,
 * universal bar, info holder and a hidden purchase popup. Root registers a row prefab, builds a
 * root with a UITable and runs one frame, after which Row reads the spawned rows back by index.
 * Tests press buttons by sending messages to rows and to the popup. They then check saved data in
 * the gameplay config singleton, player currencies, sprite names and recorded Play Games calls.
 * Shop must run before Root, because Root copies the holder that Shop stores.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using T = PlayerInfo.InfoType;

public class ShopTests
{
	/// <summary>
	/// Shop scripts read and write these two singletons, so the tests assert on them rather than
	/// only on row widgets.
	/// </summary>
	static PlayerInfo P => PlayerInfo.INSTANCE;
	static GamePlayConfigs G => GamePlayConfigs.INSTANCE;
	/// <summary>
	/// These statics are reassigned by every Shop call, so helpers and assertions always use the
	/// objects from the most recent Shop.
	/// </summary>
	static GameObject holder;
	static PopupShopScript pop;
	static UniversalBarManager bar;
	static AudioManager audio;

	/// <summary>
	/// Scene.Reset comes first so that the player values written next are not wiped. The holder
	/// gets a list camera and a chameleon tab container; the footstep test later toggles that
	/// container.
	/// </summary>
	static void Shop(int level, int coins, int diamonds)
	{
		Scene.Reset();
		P.SetInfo(T.LEVEL, level);
		P.SetInfo(T.COIN, coins);
		P.SetInfo(T.DIAMOND, diamonds);
		audio = Scene.Wire(Scene.Add<AudioManager>("AudioManager"));
		bar = Scene.Wire(Scene.Add<UniversalBarManager>("Bar"));
		GlobalInfoHolderScript h = Scene.Add<GlobalInfoHolderScript>("Holder");
		h.ListViewCamera = Scene.Add<UIDraggableCamera>("Camera").gameObject;
		h.ChameleonTabContainer = Scene.Add<ChameleonsTabScript>("ChameleonTab").gameObject;
		pop = Scene.Wire(Scene.Add<PopupShopScript>("Popup"));
		// The popup starts inactive, so tests can tell whether a row click opened it or a purchase
		// closed it again.
		pop.gameObject.SetActive(false);
		h.ShopPopupObj = pop.gameObject;
		holder = h.gameObject;
	}

	/// <summary>
	/// The row template gets a UIDragCamera and the item script I, and is registered under
	/// "ShopPrefab/" plus rowName. GlobalInfoHolder is set by reflection without a null check, so R
	/// must expose that public field or this throws. ItemPrefab uses ?. and is skipped when R has
	/// no such field. setup runs before the frame so that config is in place when rows are built.
	/// </summary>
	static R Root<R, I>(string rowName, Action<R> setup) where R : Component where I : Component
	{
		GameObject row = Scene.Make(rowName);
		row.AddComponent<UIDragCamera>();
		Scene.Wire(row.AddComponent<I>());
		EngineHost.RegisterResource("ShopPrefab/" + rowName, row);
		R root = Scene.Add<R>(rowName + "Root");
		root.gameObject.AddComponent<UITable>();
		root.GetType().GetField("GlobalInfoHolder").SetValue(root, holder);
		root.GetType().GetField("ItemPrefab")?.SetValue(root, row);
		setup(root);
		// One frame lets the root run its start-up, after which its UITable holds the rows.
		Scene.Frames(1);
		return root;
	}

	/// <summary>
	/// Indexes the table's children list, so i follows table order; an index past the row count
	/// throws.
	/// </summary>
	static C Row<C>(Component root, int i) where C : Component
	{
		return root.GetComponent<UITable>().children[i].GetComponent<C>();
	}

	/// <summary>
	/// SendMessage calls the named method on every component of the object, the same entry point a
	/// button press uses.
	/// </summary>
	static void Send(Component c, string message) => c.gameObject.SendMessage(message);

	/// <summary>
	/// Prices 10 to 50 for five upgrade steps; the first two are paid in "coin", the rest in
	/// "cash". The next price shown for a row at level L is upgradePrices[L-1]: at level 2 the
	/// label reads "20".
	/// </summary>
	static CandyShopInfo Candy(int level)
	{
		return new CandyShopInfo { characterLevel = level, Description = "Sweet", upgradePrices = new[] { 10, 20, 30, 40, 50 },
			upgradeCurrencies = new[] { "coin", "coin", "cash", "cash", "cash" }, upgradeDescriptions = new[] { "u1", "u2", "u3", "u4", "u5" } };
	}

	/// <summary>
	/// Eight entries, and only index 1 needs level 5; every other entry needs level 1.
	/// </summary>
	static CandyRootScript Candies()
	{
		LevelConfig config = ScriptableObject.CreateInstance<LevelConfig>();
		config.CandyShopInfos = new[] { Candy(1), Candy(5), Candy(1), Candy(1), Candy(1), Candy(1), Candy(1), Candy(1) };
		return Root<CandyRootScript, CandyItemScript>("CandyItem", r => r.GameLevelConfig = config);
	}

	/// <summary>
	/// With level 2 and 100 coins, row 1 is locked while rows 0 and 7 are open. Row 0 starts at bar
	/// 1 and row 7 at bar 0.
	/// </summary>
	[Fact]
	public void CandyShopLocksAndUpgradesRows()
	{
		Shop(2, 100, 0);
		CandyRootScript root = Candies();
		Assert.Equal(8, G.CandyItemSavedDatas.Count);
		Assert.Equal("prima-shop-item-candy-6", G.CandyItemSavedDatas[1].SprName.NormalSpriteName);

		// Clicking a locked row opens the popup in its unlock view, hiding the buy container;
		// closing the popup brings the buy container back.
		CandyItemScript locked = Row<CandyItemScript>(root, 1);
		Assert.Equal("Unlocks at level 5", locked.mUnlockLabel.text);
		Send(locked, "OnBtnBuyClicked");
		Assert.True(pop.CandyUnlockGUI.activeSelf);
		Assert.False(pop.mBuyContainer.activeSelf);
		Assert.Equal("Unlocks at level 5", pop.CandyUnlockTitle.text);
		Send(pop, "OnBtnCloseClicked");
		Assert.True(pop.mBuyContainer.activeSelf);

		CandyItemScript five = Row<CandyItemScript>(root, 7);
		Assert.True(five.mBuyGUI.activeSelf);
		Assert.Equal("prima-shop-upgraded-bar-0", five.mProgressBar.spriteName);

		CandyItemScript row = Row<CandyItemScript>(root, 0);
		Assert.Equal("prima-shop-upgraded-bar-1", row.mProgressBar.spriteName);
		// Opening row 0 shows the arrow. Confirming charges upgradePrices[0] = 10 coins (100 →
		// 90), moves the row to level 2 and bar 2, and shows the next price "20".
		Send(row, "OnBtnBuyClicked");
		Assert.True(pop.ArrowObject.activeSelf);
		Send(pop, "OnBtnBuyClicked");
		Assert.Equal(90, P.GetInfo(T.COIN));
		Assert.Equal(2, row.GetSavedDataOfItem().CurrUpgradedLevel);
		Assert.Equal("prima-shop-upgraded-bar-2", row.mProgressBar.spriteName);
		Assert.Equal("20", row.mBuyMoneyNumber.text);
		Assert.False(pop.ArrowObject.activeSelf);
		// The first upgrade also records an achievement unlock in PlayGameServices.calls.
		Assert.Contains("unlockAchievement YOUR_PLAY_GAMES_ID_3 True", PlayGameServices.calls);

		// Opening the same row a second time leaves the arrow hidden.
		Send(row, "OnBtnBuyClicked");
		Assert.False(pop.ArrowObject.activeSelf);
	}

	/// <summary>
	/// Saved levels are read from PlayerPrefs keys "CandyItemScript_&lt;i&gt;_Level", so they are
	/// written before Candies builds the rows.
	/// </summary>
	[Fact]
	public void CandyLastUpgradeSelectsAndShortMoneyOpensTheStore()
	{
		Shop(2, 100, 0);
		// Row 0 is set to 5 and every other row to 6, then row 2 is overwritten to 3.
		for (int i = 0; i < 8; i++) PlayerPrefs.SetInt("CandyItemScript_" + i + "_Level", i == 0 ? 5 : 6);
		PlayerPrefs.SetInt("CandyItemScript_2_Level", 3);
		CandyRootScript root = Candies();
		// Cash is set after the rows exist, since it is only spent when the popup confirms.
		P.SetInfo(T.CASH, 50);

		CandyItemScript row = Row<CandyItemScript>(root, 0);
		// Row 0 at level 5 buys its last step, upgradePrices[4] = 50 in "cash". The row then
		// switches to its select view with state SELECT and bar 6. The diamond balance is expected
		// at 0 afterwards.
		Send(row, "OnBtnBuyClicked");
		Send(pop, "OnBtnBuyClicked");
		Assert.Equal(0, P.GetInfo(T.DIAMOND));
		Assert.True(row.mSelectGUI.activeSelf);
		Assert.Equal("SELECT", row.GetSavedDataOfItem().State);
		Assert.Equal("prima-shop-upgraded-bar-6", row.mProgressBar.spriteName);
		Assert.Contains("unlockAchievement YOUR_PLAY_GAMES_ID_1 True", PlayGameServices.calls);
		// Achievement 1 is recorded after this purchase, and achievement 2 is expected not to be.
		Assert.DoesNotContain("unlockAchievement YOUR_PLAY_GAMES_ID_2 True", PlayGameServices.calls);

		// Row 2 at level 3 costs upgradePrices[2] = 30 "cash", which the player no longer has. The
		// popup therefore closes, the bar's diamond dialog opens, and the level stays at 3.
		CandyItemScript poor = Row<CandyItemScript>(root, 2);
		Send(poor, "OnBtnBuyClicked");
		Send(pop, "OnBtnBuyClicked");
		Assert.False(pop.gameObject.activeSelf);
		Assert.True(bar.DiamondDialogView.activeSelf);
		Assert.Equal(3, poor.GetSavedDataOfItem().CurrUpgradedLevel);
	}

	/// <summary>
	/// Level 1 and 100 coins: row 7 costs 10 coins and keeps state BUY after the upgrade.
	/// </summary>
	[Fact]
	public void CandyStatesAndLevelsSurviveLeavingTheShop()
	{
		Shop(1, 100, 0);
		CandyRootScript root = Candies();
		CandyItemScript five = Row<CandyItemScript>(root, 7);
		Send(five, "OnBtnBuyClicked");
		Send(pop, "OnBtnBuyClicked");
		Assert.Equal(90, P.GetInfo(T.COIN));
		Assert.Equal("BUY", five.GetSavedDataOfItem().State);

		// A frame passes between Destroy and the rebuild, and the rebuilt rows read the stored
		// level back (2, bar 2, price "20").
		UnityEngine.Object.Destroy(root.gameObject);
		Scene.Frames(1);
		root = Candies();
		five = Row<CandyItemScript>(root, 7);
		Assert.Equal(2, five.GetSavedDataOfItem().CurrUpgradedLevel);
		Assert.Equal("prima-shop-upgraded-bar-2", five.mProgressBar.spriteName);
		Assert.Equal("20", five.mBuyMoneyNumber.text);
		// Row 1 still needs level 5, so it reloads as UNLOCK.
		Assert.Equal("UNLOCK", Row<CandyItemScript>(root, 1).GetSavedDataOfItem().State);
	}

	/// <summary>
	/// The chameleons need levels 1, 1 and 4, and their coin prices are i*50: 0, 50 and 100. The
	/// places are a free level-1 place, a level-1 place costing 30 "cash", and a level-5 place.
	/// </summary>
	static LevelConfig Config()
	{
		LevelConfig config = ScriptableObject.CreateInstance<LevelConfig>();
		config.ChameleonShopInfos = new[] { 1, 1, 4 }.Select((l, i) => new ChameleonShopInfo { characterLevel = l, currency = "coin", price = i * 50, Title = "T" + i, Description = "" }).ToArray();
		config.PlaceShopInfos = new[] { new PlaceShopInfo { characterLevel = 1 }, new PlaceShopInfo { characterLevel = 1, currency = "cash", price = 30 }, new PlaceShopInfo { characterLevel = 5 } };
		return config;
	}

	/// <summary>
	/// Index 0 starts selected and running, row 1 idles, and row 2 is locked at level 1.
	/// </summary>
	[Fact]
	public void ChameleonIsBoughtThenSelectedAndRunsWithFootsteps()
	{
		Shop(1, 100, 0);
		LevelConfig config = Config();
		ChameleonRootScript root = Root<ChameleonRootScript, ChameleonItemScript>("ChameleonItem", r => r.GameLevelConfig = config);
		ChameleonItemScript first = Row<ChameleonItemScript>(root, 0), tongue = Row<ChameleonItemScript>(root, 1), locked = Row<ChameleonItemScript>(root, 2);
		Assert.Equal(0, G.CurrChameleonIndex);
		Assert.Equal("Run_green", first.HeroAnimation.playingClip);
		Assert.Equal("Idle_tongue", tongue.HeroAnimation.playingClip);

		// Clicking the locked chameleon opens the popup without its buy container.
		Send(locked, "OnImageClicked");
		Assert.False(pop.mBuyContainer.activeSelf);
		Send(pop, "OnBtnCloseClicked");

		// Buying row 1 charges 50 (100 → 50) but leaves selection at index 0; the row moves to its
		// select view.
		Send(tongue, "OnBtnBuyClicked");
		Assert.Equal("T1", pop.ChameleonTitleLabel.text);
		Send(pop, "OnBtnBuyClicked");
		Assert.Equal(0, G.CurrChameleonIndex);
		Assert.Equal(50, P.GetInfo(T.COIN));
		Assert.True(tongue.mSelectGUI.activeSelf);

		// Reopening an owned chameleon turns the popup into a Select prompt with no price.
		// Confirming it moves the selection to index 1, resets the label to "Buy", swaps the run
		// and idle clips, sets row 0 back to SELECT and charges nothing.
		Send(tongue, "OnBtnBuyClicked");
		Assert.Equal("Select", pop.BuyLabel.text);
		Assert.False(pop.PriceLabel.gameObject.activeSelf);
		Send(pop, "OnBtnBuyClicked");
		Assert.Equal("Buy", pop.BuyLabel.text);
		Assert.Equal(1, G.CurrChameleonIndex);
		Assert.Equal("SELECT", first.GetSavedDataOfItem().State);
		Assert.Equal("Run_tongue", tongue.HeroAnimation.playingClip);
		Assert.Equal("Idle_green", first.HeroAnimation.playingClip);
		Assert.Equal(50, P.GetInfo(T.COIN));

		// Footsteps are counted as one-shots of moveAudio_move0 on the sound source. 0.6 s of play
		// adds two, a hidden tab adds none in a full second, and two more come within 0.4 s of
		// showing the tab again.
		Func<int> steps = () => audio.audioSourceSound.oneShots.Count(c => c == audio.moveAudio_move0);
		int before = steps();
		Scene.Seconds(0.6f);
		Assert.Equal(before + 2, steps());
		GameObject tab = holder.GetComponent<GlobalInfoHolderScript>().ChameleonTabContainer;
		tab.SetActive(false);
		before = steps();
		Scene.Seconds(1f);
		Assert.Equal(before, steps());
		tab.SetActive(true);
		Scene.Seconds(0.4f);
		Assert.Equal(before + 2, steps());
	}

	/// <summary>
	/// At level 4 the saved SELECT state marks chameleon 2 as owned but not selected, so the skin
	/// is still "green" until the popup confirms it and "gold" takes over.
	/// </summary>
	[Fact]
	public void SelectedChameleonIsTheSkinThatPaysItsBonus()
	{
		Shop(4, 0, 0);
		PlayerPrefs.SetString("ChameleonItemScript_2_State", "SELECT");
		LevelConfig config = Config();
		ChameleonRootScript root = Root<ChameleonRootScript, ChameleonItemScript>("ChameleonItem", r => r.GameLevelConfig = config);
		Assert.Equal("green", LevelExpCalculator.INSTANCE.SelectedSkin());
		Send(Row<ChameleonItemScript>(root, 2), "OnBtnBuyClicked");
		Send(pop, "OnBtnBuyClicked");
		Assert.Equal("gold", LevelExpCalculator.INSTANCE.SelectedSkin());

		// Tournament mode with 10 candy coins: the result label shows a bonus percent, for example
		// "+80%".
		GameManager.modeGame = 1;
		EatCandy.mCoin = 10;
		EndGameTouramentScript s = ResultsTests.Tourament();
		Scene.Frames(1);
		// Trim strips '+' and '%' from both ends. The coins paid are percent/10 (80 → 8), which
		// matches a percentage of the 10 candy coins.
		int percent = int.Parse(s.tourementCoinsIconLabel.text.Trim('+', '%'));
		Assert.InRange(percent, 40, 120);
		Assert.Equal(percent / 10, P.GetInfo(T.COIN));
	}

	/// <summary>
	/// Level 1, 0 coins and 50 diamonds: the level-5 place shows its disabled sprite, and clicking
	/// it leaves the popup closed.
	/// </summary>
	[Fact]
	public void PlaceShopShowsSpritesBuysAndSelectsOne()
	{
		Shop(1, 0, 50);
		LevelConfig config = Config();
		PlaceRootScript root = Root<PlaceRootScript, PlaceItemScript>("PlaceItem", r => r.GameLevelConfig = config);
		PlaceItemScript first = Row<PlaceItemScript>(root, 0), night = Row<PlaceItemScript>(root, 1), locked = Row<PlaceItemScript>(root, 2);
		Assert.Equal(0, G.CurrPlaceIndex);
		Assert.Equal("prima-shop-item-bg-beach-disabled", locked.mBtnCandy.target.spriteName);
		Assert.Equal("prima-shop-item-bg-night", night.mBtnCandy.target.spriteName);
		Send(locked, "OnImageClicked");
		Assert.False(pop.gameObject.activeSelf);

		// The night place's "cash" price of 30 is shown with the diamond icon and taken from
		// DIAMOND (50 → 20). The place becomes SELECT, meaning owned but not yet chosen.
		Send(night, "OnBtnBuyClicked");
		Assert.Equal("prima-shop-item-bg-night", pop.PlaceImage.spriteName);
		Assert.Equal("prima-shop-diamond-icon", pop.BuyMoneyType.spriteName);
		Send(pop, "OnBtnBuyClicked");
		Assert.Equal(20, P.GetInfo(T.DIAMOND));
		Assert.Equal("SELECT", night.GetSavedDataOfItem().State);
		// Clicking an owned place's image selects it. CurrPlaceIndex becomes 1, the first place
		// drops back to SELECT, and night shows its selected view.
		Send(night, "OnImageClicked");
		Assert.Equal(1, G.CurrPlaceIndex);
		Assert.Equal("SELECT", first.GetSavedDataOfItem().State);
		Assert.True(night.mSelectedGUI.activeSelf);
	}

	/// <summary>
	/// Rebuilds saved data from PlayerPrefs and the current indexes without spawning rows.
	/// Chameleons come out as SELECTED (current index 0), SELECT (from prefs) and UNLOCK (level 4
	/// needed).
	/// </summary>
	[Fact]
	public void ReloadRebuildsSavedDataWithoutRows()
	{
		Shop(1, 0, 0);
		PlayerPrefs.SetString("ChameleonItemScript_1_State", "SELECT");
		PlayerPrefs.SetString("PlaceItemScript_1_State", "SELECTED");
		LevelConfig config = Config();
		ChameleonRootScript chameleons = Scene.Add<ChameleonRootScript>("Chameleons");
		chameleons.GameLevelConfig = config;
		chameleons.ReloadChameleonItemsSavedData();
		Assert.Equal(new[] { "SELECTED", "SELECT", "UNLOCK" }, G.ChameleonSavedDatas.Select(d => d.State));

		// CurrPlaceIndex 1 makes place 1 SELECTED, even though its pref says otherwise. Place 0
		// becomes BUY, and place 2 is UNLOCK because it needs level 5.
		G.CurrPlaceIndex = 1;
		PlaceRootScript places = Scene.Add<PlaceRootScript>("Places");
		places.GameLevelConfig = config;
		places.ReloadPlaceItemsSavedData();
		Assert.Equal(new[] { "BUY", "SELECTED", "UNLOCK" }, G.PlaceItemSavedDatas.Select(d => d.State));
		Assert.Equal(0, chameleons.transform.childCount + places.transform.childCount);
	}

	/// <summary>
	/// Purchases are granted only when GoogleIAB.MarkPaid reports payment, not when purchaseProduct
	/// is issued.
	/// </summary>
	[Fact]
	public void SpecialShopBuysOnlyWhenBillingIsPaid()
	{
		Shop(1, 0, 0);
		GoogleIAB.pendingPurchases.Clear();
		Scene.Add<GameInAppBilling>("Billing");
		// One frame lets the billing component issue its inventory query. The comma-separated skus
		// are taken from the last "queryInventory " call.
		Scene.Frames(1);
		string[] skus = GoogleIAB.calls.Last(c => c.StartsWith("queryInventory ")).Split(' ')[1].Split(',');
		// Each sku is priced "$" plus its last three characters, so a sku ending ".202" shows
		// "$202".
		foreach (string sku in skus) GoogleIAB.catalog[sku] = "$" + sku.Substring(sku.Length - 3);
		GoogleIAB.queryInventory(skus);
		SpecialTabScript tab = Scene.Add<SpecialTabScript>("SpecialTab");
		tab.NoAdsProductId = skus.First(s => s.EndsWith(".202"));
		tab.UnlimitedHeartProductId = skus.First(s => s.EndsWith(".203"));
		SpecialRootScript root = Root<SpecialRootScript, SpecialItemScript>("SpecialItem", r => r.mSpecialTabObj = tab.gameObject);
		SpecialItemScript noAds = Row<SpecialItemScript>(root, 0), hearts = Row<SpecialItemScript>(root, 1);
		Assert.Equal("$202", noAds.mBuyMoneyNumber.text);

		Send(noAds, "OnBtnBuyClicked");
		Assert.Equal("purchaseProduct " + tab.NoAdsProductId, GoogleIAB.calls.Last());
		Assert.False(P.IsNoAdsMode());
		Assert.True(noAds.BtnBuy.isEnabled);

		// Paying turns on no-ads mode and disables only that row's button; the hearts row stays
		// enabled until its own payment.
		Assert.True(GoogleIAB.MarkPaid(tab.NoAdsProductId));
		Assert.True(P.IsNoAdsMode());
		Assert.False(noAds.BtnBuy.isEnabled);
		Assert.True(hearts.BtnBuy.isEnabled);

		Send(hearts, "OnBtnBuyClicked");
		Assert.True(GoogleIAB.MarkPaid(tab.UnlimitedHeartProductId));
		Assert.False(hearts.BtnBuy.isEnabled);
	}
}
