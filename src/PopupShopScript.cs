using UnityEngine;
using System;

/// <summary>
/// The shop's item pop-up. Its buy button sends OnBtnBuyClicked (the pop-up is dismissed, then the
/// confirm callback runs) and its close button OnBtnCloseClicked.
/// </summary>
public class PopupShopScript : GPopupScript
{
	public GameObject mBuyContainer;
	public GameObject BarObj;
	public UILabel BuyLabel;
	public UILabel PriceLabel;
	public UISprite BuyMoneyType;
	public GameObject ArrowObject;
	
	//Candy//
	public GameObject CandyUnlockGUI;
	public UILabel CandyTitleLabel;
	public UILabel CandyDescriptionLabel;
	public UILabel CandyUnlockTitle;
	
	//Chameleon//
	public UILabel ChameleonTitleLabel;
	public UILabel ChameleonDescriptionLabel;
	
	//Place//
	public UISprite PlaceImage;
	
	private Action mOnConfirm;
	private Action mOnDismiss;
	
	public void ShowFirstPopupUnlock(Action onShow, Action onDismiss)
	{
		ShowFirstPopupUnlock(null, onShow, onDismiss);
	}
	
	/// <summary>
	/// onShow runs once the pop-up is shown, onDismiss when it goes away, onConfirm after the buy
	/// button dismissed it; any may be null.
	/// </summary>
	public void ShowFirstPopupUnlock(Action onConfirm, Action onShow, Action onDismiss)
	{
		mOnConfirm = onConfirm;
		mOnDismiss = onDismiss;
		
		Show();
		
		if(onShow != null) {
			onShow();
		}
	}
	
	/// <summary>
	/// Opens the shop of the currency that was short.
	/// </summary>
	public void ShowIabPopup(PlayerInfo.InfoType currencyType)
	{
		UniversalBarManager.INSTANCE.ShowDialogViewWithName(true, currencyType == PlayerInfo.InfoType.COIN ? "CoinDialogView" : "DiamondDialogView");
	}
	
	public override void Dismiss()
	{
		// Cleared first so a second Dismiss runs nothing again.
		Action onDismiss = mOnDismiss;
		mOnConfirm = null;
		mOnDismiss = null;
		
		base.Dismiss();
		
		if(onDismiss != null) {
			onDismiss();
		}
	}
	
	private void OnBtnBuyClicked()
	{
		AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonAudio_pop1_2);
		
		Action onConfirm = mOnConfirm;
		Dismiss();
		
		if(onConfirm != null) {
			onConfirm();
		}
	}
	
	private void OnBtnCloseClicked()
	{
		AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonCloseAudio_pop2_2);
		Dismiss();
	}
}
