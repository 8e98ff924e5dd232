/*
 * Drives one candy upgrade entry in the shop. State handlers set the progress bar and open the
 * unlock or upgrade popup, and a completed upgrade raises the saved level and submits keys to
 * PlayGameServicesUI. The candy named prima-shop-item-candy-5 skips the locked view and shows its
 * buy view, while its saved state stays UNLOCK until its upgrade from level 1. A PlayerPrefs flag,
 * set by the first upgrade, decides whether the suggestion arrows are shown.
 */
using UnityEngine;
using System;

public class CandyItemScript : BaseItemScriptV3<CandyRootScript, ItemSpriteNames, CandyShopInfo, CandyItemSavedData>
{	
	//Specified Design//
	public GameObject mArrow;
	public UISprite mProgressBar;
	
	protected override void OnMoreInitItem(ItemSpriteNames sprName)
	{
		if(sprName != null) {
			ChangeButtonState(mBtnCandy, sprName.NormalSpriteName, sprName.PressedSpriteName);
		}
	}

	protected override void RefreshPopupBasicInfo ()
	{
		base.RefreshPopupBasicInfo ();
		ChangeLocalizedText(GetPopupScript().CandyDescriptionLabel, mSavedData.ItemInfo.GetNextDescription());
	}

	protected override void InitMoreUnlockState (ItemActions unlockState)
	{
		unlockState.OnEnterState += delegate() {
			// For example, a characterLevel of 7 turns "Unlocks at level %i" into "Unlocks at
			// level 7" when the localized text keeps the %i marker.
			string text = Localization.Localize("Unlocks at level %i").Replace("%i", mSavedData.ItemInfo.characterLevel.ToString());
			ChangeLocalizedText(mUnlockLabel, text);	
			
			// This candy moves straight to the buy view, while the other candies hide the progress
			// bar while locked and show it again when they leave that state.
			if(mSavedData.SprName.NormalSpriteName == "prima-shop-item-candy-5") {
				ChangeState(BuyState);
			} else {
				mProgressBar.gameObject.SetActive(false);
			}
		};
		
		unlockState.OnLeaveState += delegate() {
			if(mSavedData.SprName.NormalSpriteName != "prima-shop-item-candy-5") {
				mProgressBar.gameObject.SetActive(true);
			}
		};
		
		unlockState.OnBtnBuyClicked = delegate() {
			ChangeLocalizedText(GetPopupScript().CandyTitleLabel, "Locked Candy");
			ChangeLocalizedText(GetPopupScript().CandyDescriptionLabel, mSavedData.ItemInfo.GetDescription());
			
			string text = Localization.Localize("Unlocks at level %i").Replace("%i", mSavedData.ItemInfo.characterLevel.ToString());
			ChangeLocalizedText(GetPopupScript().CandyUnlockTitle, text);			
			
			// Swaps the popup's buy container for the candy unlock panel, and backCallback brings
			// the buy container back.
			Action dismissCallback = delegate() {
				GetPopupScript().mBuyContainer.SetActive(false);
				GetPopupScript().CandyUnlockGUI.SetActive(true);
			};
			
			Action backCallback = delegate() {
				GetPopupScript().mBuyContainer.SetActive(true);
			};
			
			GetPopupScript().ShowFirstPopupUnlock(dismissCallback, backCallback);		
		};
		
		unlockState.OnImageClicked = unlockState.OnBtnBuyClicked;
	}
	
	protected override void InitMoreBuyState (ItemActions buyState)
	{
		buyState.OnEnterState += delegate() {
			//Specified for candy//
			if(mSavedData.CurrUpgradedLevel <= 1 && mSavedData.SprName.NormalSpriteName == "prima-shop-item-candy-5") {
				mProgressBar.spriteName = "prima-shop-upgraded-bar-0";	
				base.RefreshBuyGUI();
				mSavedData.State = "UNLOCK";
				return;
			}
			
			//Specified for candy//
			if(mSavedData.CurrUpgradedLevel == 0) {
				mSavedData.CurrUpgradedLevel = 1;
			}							
			
			RefreshBuyGUI();
			//End specified for candy//
		};
		
		buyState.OnBtnBuyClicked = delegate() {
			ChangeLocalizedText(GetPopupScript().CandyTitleLabel, "Next Upgrade");
			RefreshPopupBasicInfo();
			ShowPopupUpgradeCandy();
		};
		
		buyState.OnImageClicked = buyState.OnBtnBuyClicked;
	}

	protected override void InitMoreSelectState (ItemActions selectState)
	{		
		selectState.OnEnterState += delegate() {
			RefreshProgressBar();
		};
	}

	protected override void InitMoreSelectedState (ItemActions selectedState)
	{
		
	}
	
	/// <summary>
	/// For example, saved level 3 gives prima-shop-upgraded-bar-3.
	/// </summary>
	protected void RefreshProgressBar() {
		mProgressBar.spriteName = "prima-shop-upgraded-bar-" + this.mSavedData.CurrUpgradedLevel;
	}
	
	protected override void RefreshBuyGUI ()
	{
		base.RefreshBuyGUI ();
		RefreshProgressBar();
	}	
		
	/// <summary>
	/// The first callback runs the currency check, which either upgrades or opens the purchase
	/// popup for the next upgrade's currency. The other two hide the arrows, and before the first
	/// upgrade ever, the second shows the popup arrow again when currency suffices.
	/// </summary>
	protected void ShowPopupUpgradeCandy() {		
		Action backToNormalCallback = delegate() {
			Action upgradeCallback = delegate() {
				MarkSuggestionUsed();
				
				//Specified for candy//
				if(mSavedData.CurrUpgradedLevel == 1 && mSavedData.SprName.NormalSpriteName == "prima-shop-item-candy-5") {
					mSavedData.State = "BUY";
				}
				
				//@For unloss the last upgraded candy item//
				if(mSavedData.ItemInfo.IsPreMaxUpgradedLevel()) {
					PlayGameServicesUI.instance.SubmitByKey("YOUR_PLAY_GAMES_ID_1");
					
					mSavedData.CurrUpgradedLevel++;
					ChangeState(SelectState);
					RefreshProgressBar();
				} else {
					//End for unloss the last upgraded candy item//
					mSavedData.CurrUpgradedLevel++;
					RefreshBuyGUI();
				}
								
				// The key is submitted only when every candy's saved data, collected by
				// CandyRootScript, is at level 6 or more.
				bool isFullyUpgraded = true;
				foreach(CandyItemSavedData data in GamePlayConfigs.INSTANCE.CandyItemSavedDatas) {
					if(data.CurrUpgradedLevel < 6) {
						isFullyUpgraded = false;
						break;
					}
				}
				
				if(isFullyUpgraded) {
					PlayGameServicesUI.instance.SubmitByKey("YOUR_PLAY_GAMES_ID_2");
				}
				
				PlayGameServicesUI.instance.SubmitByKey("YOUR_PLAY_GAMES_ID_3");
				FlurryAgent.Instance.logEvent("Shop: Spending Money");
				FlurryAgent.Instance.onPageView();
			};
			
			
			Action toIAB = delegate() {
				GetPopupScript().Dismiss();
				GetPopupScript().ShowIabPopup(GetCurrencyType());
			};
			
			CheckEnoughCurrencyCondition(upgradeCallback, toIAB, true);
		};
		
		Action dismissCallback = delegate() {
			EnableArrow(false);		
			GetPopupScript().CandyUnlockGUI.SetActive(false);
			
			if(!IsSuggestionUsed()) {
				CheckEnoughCurrencyCondition(delegate() {
						GetPopupScript().ArrowObject.SetActive(true);
				}, null, false);
			}
		};
		
		Action backCallback = null;
		if(!IsSuggestionUsed()) {
			backCallback = delegate() {
				EnableArrow(false);
				GetPopupScript().ArrowObject.SetActive(false);
			};
		}
		
		GetPopupScript().ShowFirstPopupUnlock(backToNormalCallback, dismissCallback, backCallback);
	}	
	
	public void EnableArrow(bool isEnable) {
		mArrow.SetActive(isEnable);
	}
	
	/// <summary>
	/// Returns true only in the buy view and only when the next upgrade is affordable.
	/// </summary>
	public bool HasSuggestion() {
		if(mCurrState == BuyState) {
			return IsEnoughCurrency();
		}
		
		return false;
	}
	
	/// <summary>
	/// PlayerPrefs keeps this flag across sessions.
	/// </summary>
	private bool IsSuggestionUsed() {
		int usedInt = PlayerPrefs.GetInt("CANDY_SUGGESTION", 0);
		return usedInt == 1;
	}
	
	private void MarkSuggestionUsed() {
		PlayerPrefs.SetInt("CANDY_SUGGESTION", 1);
	}
	
	protected override PlayerInfo.InfoType GetCurrencyType ()
	{		
		// Any currency other than "coin" counts as cash.
		return mSavedData.ItemInfo.GetNextCurrency() == "coin" ? PlayerInfo.InfoType.COIN : PlayerInfo.InfoType.CASH;
	}
	
	protected override int GetPrice() {
		return mSavedData.ItemInfo.GetNextPrice();
	}
}
