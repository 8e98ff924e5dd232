/*
 * At the end of a game, awards XP, coins and diamonds, animates the result counters, refreshes the
 * mission slots and shows queued unlock dialogs. Start runs CalculateLevelAndExperience first,
 * then fills listUnlockType with a level-up entry and newly reached candies, chameleons and
 * places, then calls FillDataResult. FillDataResult starts the counter coroutines, fills the
 * mission slots and starts StartMissionAnimation, which ends by running ShowDialog. ShowDialog
 * loads one of two additive dialog scenes once and shows the first queued item.
 * EndGameUnlockDialog shows a candy or a place sprite, each instantiated lazily and cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndGameTouramentScript : BaseEndGameScript
{
	public UISprite piranhaSpriteActive;
	public UISprite mettersSpriteActive;
	public UISprite avoidSpiderSpriteActive;

	public UILabel xpIconLabel;
	public UILabel coinIconLabel;
	public UILabel tourementScoreLabel;
	public UILabel tourementScoreBonusLabel;
	public UILabel tourementXpIconLabel;
	public UILabel tourementStarLabel;
	public UILabel tourementCoinsIconLabel;
	public UILabel tourementCoinLabel;

	public UILabel tourementPiranhaLabel;
	public UILabel tourementDetailPiranhaLabel;
	public UILabel tourementCoinPiranhaLabel;
	public UILabel tourementStarPiranhaLabel;
	
	public UILabel tourementMetersLabel;
	public UILabel tourementDetailMetersLabel;
	public UILabel tourementCoinMetersLabel;
	public UILabel tourementStarMetersLabel;
	
	public UILabel tourementAvoidSpiderLabel;
	public UILabel tourementDetailAvoidSpiderLabel;
	public UILabel tourementCoinAvoidSpiderLabel;
	public UILabel tourementStarAvoidSpiderLabel;
	
	
	/// <summary>
	/// Holds the base level XP plus the skin bonus. It is set in CalculateLevelAndExperience and
	/// counted up by FillDataResult, and mission XP is not included.
	/// </summary>
	private int totalXpWithBonus;
	
	/// <summary>
	/// Set true by FillDataResult just before PlaySoundScore starts, and cleared by that coroutine,
	/// so the count sound plays at most once per fill.
	/// </summary>
	bool _scoreCheck = false;
	
	/// <summary>
	/// These are passed by value to UpdateUI, so each coroutine counts on its own copies and these
	/// fields only record the starting values.
	/// </summary>
	int scoreBaseAnimation;
	int expBaseAnimation;
	int coinBaseAnimation;
	
	bool scoreAnimation;
	bool expAnimation;
	bool coinAnimation;

	/// <summary>
	/// Passed by value to UpdateUICoinOrDiamond as the starting balance and the loop flag.
	/// </summary>
	private bool isShowingCoinIncreaseAnimation;
	private bool isShowingDiamondIncreaseAnimation;
	private int statusBarCoinBase;
	private int statusBarDiamondBase;
	
	public GameObject mission0;
	public GameObject mission1;
	public GameObject mission2;
	
	/// <summary>
	/// Selects which additive dialog scene ShowDialog loads. mIsDialogRootLoaded keeps that load to
	/// one per scene, and mDialogAnimator caches the tag lookup.
	/// </summary>
	bool mHasUnlockedChameleons = false;
	bool mIsDialogRootLoaded = false;
	EndGameDialogAnimator mDialogAnimator = null;
	
	public List<Gift> listGift = new List<Gift> ();
	/// <summary>
	/// Used as a queue: ShowDialog always shows index 0 and ShowDialogWithType removes it. A
	/// level-up entry, when present, is added first.
	/// </summary>
	public List<UnlockItem> listUnlockType = new List<UnlockItem> ();
	
	protected override void Start()
	{
		base.Start();
		// Must run before the level is read below, because FinishGameWithEndlessLevel is where
		// this game's experience is added.
		CalculateLevelAndExperience();
		PlayerInfo.INSTANCE.RefreshStatusBar();
		int playerLevelAfterFinishGame = PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL);
		// Compared with the floored PreviousLevelExp: with 6.4 there and level 7, 7 > 6 and a
		// level-up dialog is queued.
		if (playerLevelAfterFinishGame > Mathf.FloorToInt(LevelExpCalculator.INSTANCE.PreviousLevelExp))
		{
			// Kept in the inherited field so FillLevelUpData and StartLevelUpAnimation can read it
			// when the level-up dialog is shown.
			rewardForLevelUp = LevelExpCalculator.INSTANCE.RewardsForLevelUpCharacterLevel(playerLevelAfterFinishGame);
			
			UnlockItem unlockItem = new UnlockItem();
			unlockItem.unlockType = UnlockType.LEVEL_UP;
			unlockItem.dialogName = "LevelUpDialogView";
			listUnlockType.Add (unlockItem);

			// Submit achievement level_up
			PlayGameServicesUI.instance.SubmitAchievementWithValue(
				"LEVEL_UP_ACHIEVEMENT_ID_IOS",
				"LEVEL_UP_ACHIEVEMENT_ID_ANDROID",
				"LEVEL_UP_ACHIEVEMENT_ID_KINDLE",
				playerLevelAfterFinishGame);
		}
		
		// In each of the three scans, an item still in "UNLOCK" whose characterLevel is reached is
		// queued and set to "BUY", so a later game does not queue it again. One candy sprite name
		// is never queued.
		foreach (CandyItemSavedData data in GamePlayConfigs.INSTANCE.CandyItemSavedDatas)
		{
			if (data.State == "UNLOCK" &&
			    data.SprName.NormalSpriteName != "prima-shop-item-candy-5" &&
			    playerLevelAfterFinishGame >= data.ItemInfo.characterLevel)
			{
				UnlockItem unlockItem = new UnlockItem();
				unlockItem.unlockType = UnlockType.CANDY;
				unlockItem.dialogName = "UnlockDialogView";
				unlockItem.spriteName = data.SprName.NormalSpriteName;
				listUnlockType.Add (unlockItem);
				data.State = "BUY";
			}
		}
		
		foreach (ChameleonSavedData data in GamePlayConfigs.INSTANCE.ChameleonSavedDatas)
		{
			if (data.State == "UNLOCK" && playerLevelAfterFinishGame >= data.ItemInfo.characterLevel)
			{
				UnlockItem unlockItem = new UnlockItem();
				unlockItem.unlockType = UnlockType.MELEON;
				unlockItem.dialogName = "UnlockDialogView";
				unlockItem.spriteName = data.SprName.RunAnimationName;
				listUnlockType.Add(unlockItem);
				// Makes ShowDialog load the dialog scene that has the chameleon bone animation.
				mHasUnlockedChameleons = true;
				data.State = "BUY";
			}
		}
		
		foreach (PlaceItemSavedData data in GamePlayConfigs.INSTANCE.PlaceItemSavedDatas)
		{
			if (data.State == "UNLOCK" && playerLevelAfterFinishGame >= data.ItemInfo.characterLevel)
			{
				UnlockItem unlockItem = new UnlockItem();
				unlockItem.unlockType = UnlockType.PLACE;
				unlockItem.dialogName = "UnlockDialogView";
				unlockItem.spriteName = data.SprName.NormalSpriteName;
				listUnlockType.Add (unlockItem);
				data.State = "BUY";
			}
		}
		
		// Runs after the unlock queue is filled, since FillDataResult leads to ShowDialog reading
		// it.
		FillDataResult();
	}
	
	protected override void OnBtnContinueClicked() 
	{
		Application.LoadLevel("TouramentScene");
	}
	
	private void SetEndGameTextScale ()
	{
		tourementPiranhaLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);
		tourementDetailPiranhaLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);

		tourementMetersLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);
		tourementDetailMetersLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);

		tourementAvoidSpiderLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);
		tourementDetailAvoidSpiderLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);
		
		// Language IDs above 6, other than 10, get the smaller scale of 24 for the icon labels;
		// all others get 40.
		if(PlayerInfo.INSTANCE.LanguageID > 6 && PlayerInfo.INSTANCE.LanguageID != 10)
		{
			xpIconLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);
			coinIconLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);
		}
		else
		{
			xpIconLabel.gameObject.transform.localScale =  new Vector3(40, 40, 1);
			coinIconLabel.gameObject.transform.localScale =  new Vector3(40, 40, 1);
		}
	}

	
	private IEnumerator CreateMissionGroupWithInfo(MissionInfo  missionInfo)
	{
		// Missions that are not completed end the coroutine at once.
		if (missionInfo.status)
		{
			AudioManager.Instance.PlayOneShotWithClip (AudioManager.Instance.notification);
			// Yields before touching the mission list, so the loop in CreateMissionGroups fills
			// every slot before any mission is replaced.
			yield return new WaitForSeconds(0.3f);
			// 1. find a mission string that needs replace
			string countName = MissionDataV2.INSTANCE.CountTypeStringFromCountType(missionInfo.countType);
			// 2. store the score
			MissionModelCal.INSTANCE.IncreaseAmountCompletedForMissionName(countName);
			
			// 3. store the index of the array 
			int indexToReplace = MissionModelCal.INSTANCE.RemoveActiveMissionName(countName);
			Debug.Log("Index removed: " + indexToReplace.ToString());
			
			// 4. replace the mission background with a new one
			MissionInfo newMissionInfo = MissionModelCal.INSTANCE.CreateNewMissionInfo();
			// The new mission goes into the slot it replaces, so the animation chosen below
			// matches the slot on screen.
			MissionModelCal.INSTANCE.AddNewMissionAtIndex(newMissionInfo, indexToReplace);
			
			// 5. active correct animation
			switch (indexToReplace) 
			{
			case 0:
			{
				ChangeMissionAnimation missionScript = mission0.GetComponent<ChangeMissionAnimation>();
				missionScript.missionIndex = 0;
				missionScript.StartAnimation();
			}
				break;
			case 1:
			{
				ChangeMissionAnimation missionScript = mission1.GetComponent<ChangeMissionAnimation>();
				missionScript.missionIndex = 1;
				missionScript.StartAnimation();
			}
				break;
			case 2:
			{
				ChangeMissionAnimation missionScript = mission2.GetComponent<ChangeMissionAnimation>();
				missionScript.missionIndex = 2;
				missionScript.StartAnimation();
			}
				break;
			default:
				break;
			}
		}
		
	}

	private void CreateMissionGroups()
	{
		SetEndGameTextScale();
		// Refreshes the list before the slots are filled. ActiveMissionNamesAndStatus is called
		// again on each loop pass.
		MissionModelCal.INSTANCE.FindOrUpdateActiveMissionNamesAndStatus();

		
		for (int i = 0; i < MissionModelCal.INSTANCE.ActiveMissionNamesAndStatus().Count; i++) 
		{
			MissionInfo missionInfo = MissionModelCal.INSTANCE.ActiveMissionNamesAndStatus()[i];
            // Slot i fills a fixed group of labels. Entries past index 2 get no labels but still
            // get a coroutine.
            switch (i)
            {
                case 0:
		            {
	                    tourementPiranhaLabel.text = missionInfo.firstLine;
	                    tourementDetailPiranhaLabel.text = missionInfo.secondLine;
	                    tourementCoinPiranhaLabel.text = missionInfo.coins.ToString();
	                    tourementStarPiranhaLabel.text = missionInfo.xp.ToString();
	                    if (missionInfo.status)
	                    {
	                        piranhaSpriteActive.gameObject.SetActive(true);
	                    }
	                    else
	                    {
	                        piranhaSpriteActive.gameObject.SetActive(false);
	                    }
                    }
                    break;
                case 1:
		            {
	                    tourementMetersLabel.text = missionInfo.firstLine;
	                    tourementDetailMetersLabel.text = missionInfo.secondLine;
	                    tourementCoinMetersLabel.text = missionInfo.coins.ToString();
	                    tourementStarMetersLabel.text = missionInfo.xp.ToString();
	                    if (missionInfo.status)
	                    {
	                        mettersSpriteActive.gameObject.SetActive(true);
	                    }
	                    else
	                    {
	                        mettersSpriteActive.gameObject.SetActive(false);
	                    }
                    }
                    break;
                case 2:
		            {
	                    tourementAvoidSpiderLabel.text = missionInfo.firstLine;
	                    tourementDetailAvoidSpiderLabel.text = missionInfo.secondLine;
	                    tourementCoinAvoidSpiderLabel.text = missionInfo.coins.ToString();
	                    tourementStarAvoidSpiderLabel.text = missionInfo.xp.ToString();
	                    if (missionInfo.status)
	                    {
	                        avoidSpiderSpriteActive.gameObject.SetActive(true);
	                    }
	                    else
	                    {
	                        avoidSpiderSpriteActive.gameObject.SetActive(false);
	                    }
                    }
                    break;
                default:
                    break;
            }
	        StartCoroutine(CreateMissionGroupWithInfo(missionInfo));
        }
	}
	
	private void CalculateLevelAndExperience ()
	{
		float skinXPBonusPercent = LevelExpCalculator.INSTANCE.GetSkinXPBonusPercent ();
		// The percentage is rounded to a whole number: 0.25 shows "+25%", and 0 shows "XP!".
		float xpBonusPercentsRounded = Mathf.RoundToInt (skinXPBonusPercent * 100);
		if (xpBonusPercentsRounded != 0) 
		{
			tourementXpIconLabel.text = string.Format ("+{0}%", xpBonusPercentsRounded.ToString ());
		} 
		else
		{
			tourementXpIconLabel.text = "XP!";
		}
		int currentXpToAdd = LevelExpCalculator.INSTANCE.GetExpForEndlessLevelAchieved(PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL));
		// For example, 200 base XP with a 0.1 skin bonus gives 20, so totalXpWithBonus is 220.
		int xpBonusFromSkin = Mathf.RoundToInt(currentXpToAdd * skinXPBonusPercent);
		
		totalXpWithBonus = currentXpToAdd + xpBonusFromSkin;
		
		int bonusXpFromMissions = 0;
		int bonusCoinFromMissions = 0;
		int bonusDimondFromMissions = 0;
		// Sums rewards of completed missions from the list as it stands before CreateMissionGroups
		// refreshes it.
		foreach (MissionInfo missionInfo in MissionModelCal.INSTANCE.ActiveMissionNamesAndStatus()) 
		{
			if (missionInfo.status) 
			{
				bonusXpFromMissions += missionInfo.xp;
				bonusCoinFromMissions += missionInfo.coins;
				bonusDimondFromMissions += missionInfo.diamonds;
			}
		}
		Debug.Log("bonusXpFromMissions: " + bonusXpFromMissions.ToString());
		
		float skinCoinBonusPercent = CoinModel.INSTANCE.GetSkinCoinBonusPercent ();
		// Truncated by the int cast: 0.2 gives 20 and the label "+20%"; 0 shows the localized
		// "COINS!".
		int coinBonusPercentsRounded = (int) (100 * skinCoinBonusPercent);
		if (coinBonusPercentsRounded != 0)
		{
			tourementCoinsIconLabel.text = string.Format ("+{0}%", coinBonusPercentsRounded);
		} 
		else 
		{
			tourementCoinsIconLabel.text = Localization.Localize ("COINS!");
		}
		
		// Only the skin share of the coins collected in the level is counted: 40 coins at 0.25
		// gives 10, and no skin bonus gives 0.
		int currentCoinsToAdd = Mathf.FloorToInt (CoinModel.INSTANCE.GetCoinsInLevel () * skinCoinBonusPercent);
		int totalCoins = currentCoinsToAdd + bonusCoinFromMissions;
		
		// The coin and diamond grants are skipped when they are zero.
		if (totalCoins != 0) 
		{
			PlayerInfo.INSTANCE.IncInfo (PlayerInfo.InfoType.COIN, totalCoins, true);
		}
		
		if (bonusDimondFromMissions != 0)
		{
			PlayerInfo.INSTANCE.IncInfo(PlayerInfo.InfoType.DIAMOND, bonusDimondFromMissions, true);
		}
		
		// The skin and mission bonuses are passed here; the base experience is added in this call.
		LevelExpCalculator.INSTANCE.FinishGameWithEndlessLevel (GameManager.currenLevel, xpBonusFromSkin + bonusXpFromMissions);
	}	

	IEnumerator PlaySoundScore()
	{
		// Plays only when SOUND_STATE is 1 and the flag is still set from FillDataResult.
		if(PlayerInfo.INSTANCE.GetInfo (PlayerInfo.InfoType.SOUND_STATE) == 1 && _scoreCheck)
		{
			_scoreCheck = false;
			//Play sound score count to zero
			AudioManager.Instance.SetAndPlayClip(AudioManager.Instance.scoreAudio_count_score_animate);
			yield return new WaitForSeconds(1.0f);
			_scoreCheck = false;
			// Stops the count sound one second after it starts.
			AudioManager.Instance.StopAudio();
		}
	}
	
	public void FillDataResult()
	{
		_scoreCheck = true;
		StartCoroutine(PlaySoundScore());
		float levelScoreBonusPercent = GetLevelScoreBonusPercent ();
		float skinScoreBonusPercent = GetSkinScoreBonusPercent();
		
		// For example, in practice mode at level 12 with no "fast" skin, the bonus is 0.12, the
		// label shows 12, and a score of 1000 becomes 1120.
		int scoreScoreBonusPercent = Mathf.FloorToInt (100 * (levelScoreBonusPercent + skinScoreBonusPercent));
		
		int originalScore = EatCandy.score; 
		int score = Mathf.FloorToInt (originalScore + originalScore * (levelScoreBonusPercent + skinScoreBonusPercent));
		
		tourementScoreBonusLabel.text = scoreScoreBonusPercent.ToString();
		
		coinBaseAnimation = 0;
		coinAnimation = true;
		expBaseAnimation = 0;
		expAnimation = true;
		scoreBaseAnimation = 0;
		scoreAnimation = true;
		

		// The three counters run side by side, each advancing once per frame until it reaches its
		// target.
		StartCoroutine(UpdateUI(coinBaseAnimation, EatCandy.mCoin, coinAnimation, tourementCoinLabel, true));
		StartCoroutine(UpdateUI(expBaseAnimation, totalXpWithBonus, expAnimation, tourementStarLabel, true));
		StartCoroutine(UpdateUI(scoreBaseAnimation, score, scoreAnimation, tourementScoreLabel, true));
		
		if(GameFacebook.instance.loggedIn)
		{
			//Update score when play game
			GameFacebook.instance.SaveScore(score);
		}
		
		// Waits 0.5 seconds, while CreateMissionGroups below fills the slots at once.
		StartCoroutine (StartMissionAnimation ());
		
		CreateMissionGroups ();
	}
	
	private IEnumerator StartMissionAnimation ()
	{
		yield return new WaitForSeconds (0.5f);
		// Each completed slot sends a coin and a star flying from origin points owned by that
		// slot.
		for (int i = 0; i < MissionModelCal.INSTANCE.ActiveMissionNamesAndStatus().Count; i++) 
		{
			MissionInfo missionInfo = MissionModelCal.INSTANCE.ActiveMissionNamesAndStatus()[i];
			if (missionInfo.status) 
			{
				switch (i) 
				{
					case 0:
						UniversalBarManager.INSTANCE.StartAnimationWithType(FlyingType.FLYING_COIN,
						                                                    UniversalBarManager.INSTANCE.fromCoinMission1.transform.localPosition);
						UniversalBarManager.INSTANCE.StartAnimationWithType(FlyingType.FLYING_STAR,
						                                                    UniversalBarManager.INSTANCE.fromStarMission1.transform.localPosition);
						break;
					case 1:
						UniversalBarManager.INSTANCE.StartAnimationWithType (
							FlyingType.FLYING_COIN, UniversalBarManager.INSTANCE.fromCoinMission2.transform.localPosition);
						UniversalBarManager.INSTANCE.StartAnimationWithType (
							FlyingType.FLYING_STAR, UniversalBarManager.INSTANCE.fromStarMission2.transform.localPosition);
						break;
					case 2:
						UniversalBarManager.INSTANCE.StartAnimationWithType (
							FlyingType.FLYING_COIN, UniversalBarManager.INSTANCE.fromCoinMission3.transform.localPosition);
						UniversalBarManager.INSTANCE.StartAnimationWithType (
							FlyingType.FLYING_STAR, UniversalBarManager.INSTANCE.fromStarMission3.transform.localPosition);
						break;
					default:
						break;
				}
			}
		}
		yield return new WaitForSeconds(0.3f);		
		// Runs only after all fly animations have been started.
		StartCoroutine (ShowDialog());			
	}
	
	public IEnumerator ShowDialog()
	{
		if (listUnlockType.Count > 0)
		{
			if (!mIsDialogRootLoaded)
			{
				AsyncOperation asyncOp;
				if (mHasUnlockedChameleons)
				{
					asyncOp = Application.LoadLevelAdditiveAsync("EndGameDialogWithUnlockedChameleons");
				}
				else
				{
					asyncOp = Application.LoadLevelAdditiveAsync("EndGameDialogNoUnlockedChameleons");
				}

				// Waits until the additive scene has loaded, and only then sets the flag, so later
				// runs reuse the loaded scene.
				yield return asyncOp;
				mIsDialogRootLoaded = true;
			}

			// The animator is found by tag, so it can be looked up only once the dialog scene's
			// object exists.
			GetDialogAnimator().gameObject.SetActive(true);

			// Each run shows one item; when the queue is empty, the dialog root is hidden if it
			// was ever found.
			ShowDialogWithType (listUnlockType[0]);
		}
		else if (mDialogAnimator != null)
		{
			mDialogAnimator.gameObject.SetActive(false);
		}
	}
	
	private float GetLevelScoreBonusPercent () 
	{
		if (GameManager.modeGame == (int) Constant.GameMode.PRACTICE)
		{
			// Only practice mode adds a bonus: level 12 gives 0.12, and every other mode gives 0.
			return PlayerInfo.INSTANCE.GetInfo (PlayerInfo.InfoType.LEVEL) / 100.0f;
		}
		return 0;
	}
	
	private float GetSkinScoreBonusPercent ()
	{
		if (GameManager.modeGame == (int) Constant.GameMode.PRACTICE)
		{
			if (LevelExpCalculator.INSTANCE.SelectedSkin().Equals ("fast"))
			{
				// Gives a random bonus between 0.4 and 1.2 on each call. FillDataResult calls this
				// once, so the label and the score use the same draw.
				return 0.4f + Random.Range(0f, 1f) * 0.8f;
			}
		}
		return 0;
	}
	
	public IEnumerator UpdateUI (int baseIncrease, int increase, bool typeEnable, UILabel label, bool stop)
	{
		while (typeEnable)
		{
			// The step is twice the per-60th share, or 1 when that share is 0. A target of 300
			// steps by 10 and reaches it in 30 frames; a target of 45 steps by 1.
			baseIncrease += increase / 60 > 0 ? increase / 60 * 2 : 1;
			// A target of 0 overshoots to 1 on the first frame, is set back to 0 here, and stops
			// after one frame.
			if (baseIncrease >= increase)
			{
				baseIncrease = increase;
				typeEnable = false;
			}
			label.text = baseIncrease.ToString();
			yield return null;
		}
	}

	private void ShowDialogWithType (UnlockItem anUnlockItem)
	{
		// The item is dequeued before its dialog is shown, so the next ShowDialog run moves on to
		// the following entry.
		listUnlockType.Remove (anUnlockItem);

		if (anUnlockItem.unlockType == UnlockType.CANDY)
		{
			AudioManager.Instance.PlayOneShotWithClip (AudioManager.Instance.hitCandyAudio_candy_success);
		}
		else
		{
			AudioManager.Instance.PlayOneShotWithClip (AudioManager.Instance.success);
		}

		if (anUnlockItem.unlockType == UnlockType.LEVEL_UP)
		{
			GetDialogAnimator().ActiveLevelUpDialogRoot();
		}
		else
		{
			GetDialogAnimator().ActiveUnlockDialogRoot();
		}

		switch (anUnlockItem.unlockType)
		{
		case UnlockType.LEVEL_UP:
			FillLevelUpData();
			break;
		case UnlockType.CANDY:
			GetDialogAnimator().GetUnlockDialogScript().ShowUnlockedCandy(anUnlockItem.spriteName);
			break;
		case UnlockType.MELEON:
			GetDialogAnimator().GetUnlockDialogScript().ShowUnlockedChameleon(anUnlockItem.spriteName);
			break;
		case UnlockType.PLACE:
			GetDialogAnimator().GetUnlockDialogScript().ShowUnlockedPlace(anUnlockItem.spriteName);
			break;
		}
	}
	
	private void FillLevelUpData ()
	{		
		GetDialogAnimator().GetLevelUpDialogScript().levelUpLabel.text = PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL).ToString();
		// The "%i%" in the localized template is replaced with the floored percentage: a
		// scoreBonus of 0.25 gives 25.
		GetDialogAnimator().GetLevelUpDialogScript().leveUpScoreBonusLabel.text = Localization.Localize("New Score Bonus %i%%").Replace("%i%", Mathf.FloorToInt(GameManager.scoreBonus * 100).ToString());
		
		
		// Uses the same language split as SetEndGameTextScale, with its own pair of scales.
		if(PlayerInfo.INSTANCE.LanguageID > 6 && PlayerInfo.INSTANCE.LanguageID != 10)
		{
			GetDialogAnimator().GetLevelUpDialogScript().levelUpLabel.gameObject.transform.localScale =  new Vector3(34, 34, 1);
			GetDialogAnimator().GetLevelUpDialogScript().leveUpScoreBonusLabel.gameObject.transform.localScale =  new Vector3(24, 24, 1);
		}
		else
		{
			GetDialogAnimator().GetLevelUpDialogScript().levelUpLabel.gameObject.transform.localScale =  new Vector3(74, 74, 1);
			GetDialogAnimator().GetLevelUpDialogScript().leveUpScoreBonusLabel.gameObject.transform.localScale =  new Vector3(36, 36, 1);
		}
		
		GetDialogAnimator().GetLevelUpDialogScript().leveUpCoinLabel.text = rewardForLevelUp.coins.ToString();
		GetDialogAnimator().GetLevelUpDialogScript().leveUpDiamondLabel.text = rewardForLevelUp.diamonds.ToString();
		
		// Increase heart and save
		PlayerInfo.INSTANCE.IncInfo (PlayerInfo.InfoType.HEART, rewardForLevelUp.hearts, true);
		StatusBarScript statusBar = GameObject.FindGameObjectWithTag("UniversalBar").GetComponent<StatusBarScript>();
		
		// Update Status Bar
		isShowingCoinIncreaseAnimation = true;
		// Read before StartLevelUpAnimation adds the reward, so the counter runs from the old
		// balance to the old balance plus the reward.
		statusBarCoinBase = PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.COIN);
		int statusBarTotalCoinToShow = statusBarCoinBase + rewardForLevelUp.coins;
		
		StartCoroutine(UpdateUICoinOrDiamond(statusBarCoinBase, rewardForLevelUp.coins, statusBarTotalCoinToShow, isShowingCoinIncreaseAnimation, statusBar.StatusBarCoinLabel));
		
		isShowingDiamondIncreaseAnimation = true;
		statusBarDiamondBase = PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.DIAMOND);
		int statusStatusBarTotalDiamondToShow = statusBarDiamondBase + Mathf.FloorToInt(rewardForLevelUp.diamonds);
		
		StartCoroutine(UpdateUICoinOrDiamond(statusBarDiamondBase, Mathf.FloorToInt(rewardForLevelUp.diamonds), statusStatusBarTotalDiamondToShow, isShowingDiamondIncreaseAnimation, statusBar.StatusBarDiamondLabel));	
		StartLevelUpAnimation();
	}
	
	private void StartLevelUpAnimation ()
	{
		if(rewardForLevelUp.coins > 0)
		{
			UniversalBarManager.INSTANCE.StartAnimationWithType(FlyingType.FLYING_COIN,
			                                                    UniversalBarManager.INSTANCE.fromCoinLevelUp.transform.localPosition);
		}
		if(rewardForLevelUp.diamonds > 0)
		{
			UniversalBarManager.INSTANCE.StartAnimationWithType(FlyingType.FLYING_DIAMOND,
			                                                    UniversalBarManager.INSTANCE.fromDiamondLevelUp.transform.localPosition);
		}
		PlayerInfo.INSTANCE.IncInfo (PlayerInfo.InfoType.COIN, rewardForLevelUp.coins, false);
		PlayerInfo.INSTANCE.IncInfo (PlayerInfo.InfoType.DIAMOND, Mathf.FloorToInt (rewardForLevelUp.diamonds), false);
	}
	
	private IEnumerator UpdateUICoinOrDiamond (int baseIncrease, int increase, int total, bool typeEnable, UILabel label)
	{
		while (typeEnable)
		{
			// For a base of 500 and 120 coins, the step is 4, so it reaches 620 in 30 frames; any
			// overshoot is clamped to total.
			baseIncrease += increase /  60 > 0 ?  increase /  60 * 2 : 1;
			
			if (baseIncrease > total)
			{
				baseIncrease = total;
			}
			
			if (baseIncrease >= total)
			{
				typeEnable = false;
				// When the count reaches its total, the status bar is refreshed from the stored
				// values.
				PlayerInfo.INSTANCE.RefreshStatusBar();
			}
			label.text = baseIncrease.ToString();
			
			yield return null;
		}
	}

	private EndGameDialogAnimator GetDialogAnimator ()
	{
		if (mDialogAnimator == null)
		{
			// The result is cached, so the tag search runs once per scene.
			mDialogAnimator = GameObject.FindGameObjectWithTag("EndGameDialogAnimator").GetComponent<EndGameDialogAnimator>();
		}

		return mDialogAnimator;
	}
	
}


public class EndGameUnlockDialog : MonoBehaviour
{
	/// <summary>
	/// These are null until first lazily loaded. They are protected so the chameleon subclass can
	/// hide them.
	/// </summary>
	protected UISprite mCandySprite = null;
	
	protected UISprite mPlaceSprite = null;
	
	public UILabel UnlockMessageLabel;
	public UILabel UnlockedLabel;
	
	private UISprite GetLoadedCandySprite ()
	{
		// The cache field is passed by ref, so the helper can fill mCandySprite for later calls
		// and for the hide checks.
		return Utility.LazyInstantiateAndGetComponent<UISprite>("EndGame/UnlockedCandy", gameObject, ref mCandySprite);
	}

	private UISprite GetLoadedPlaceSprite ()
	{
		return Utility.LazyInstantiateAndGetComponent<UISprite>("EndGame/UnlockedPlace", gameObject, ref mPlaceSprite);
	}

	public virtual void ShowUnlockedCandy (string unlockedCandySpriteName)
	{
		// Hides the other sprite only if it was ever loaded.
		if (mPlaceSprite != null)
		{
			mPlaceSprite.gameObject.SetActive(false);
		}
		
		GetLoadedCandySprite().spriteName = unlockedCandySpriteName;
		GetLoadedCandySprite().MakePixelPerfect();

		Utility.Localize(UnlockMessageLabel, "Unlock candy 1");
		Utility.Localize(UnlockedLabel, "Unlock candy 2");
	}

	public virtual void ShowUnlockedPlace (string unlockedPlaceSpriteName)
	{
		if (mCandySprite != null)
		{
			mCandySprite.gameObject.SetActive(false);
		}
		
		GetLoadedPlaceSprite().gameObject.SetActive(true);
		GetLoadedPlaceSprite().spriteName = unlockedPlaceSpriteName;
		GetLoadedPlaceSprite().MakePixelPerfect();

		Utility.Localize(UnlockMessageLabel, "Unlock place 1");
		Utility.Localize(UnlockedLabel, "Unlock place 2");
	}

	/// <summary>
	/// Does nothing here; only the chameleon variant overrides it.
	/// </summary>
	public virtual void ShowUnlockedChameleon (string unlockedChameleonAnimationName)
	{

	}
}
