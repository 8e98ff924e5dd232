using UnityEngine;
using System;

/// <summary>
/// A shop row moving through the unlock, buy, select and selected states; the state is kept in
/// its saved data. The row's buttons send OnBtnBuyClicked and OnImageClicked to it.
/// </summary>
public abstract class BaseItemScriptV2<T_ROOT, T_SPR_NAME, T_INFO, T_SAVED_DATA> : BaseItemScriptV1<T_ROOT, T_INFO, T_SAVED_DATA>
	where T_ROOT : BaseRootScriptV1<T_INFO>
	where T_INFO : BaseShopInfo
	where T_SAVED_DATA : BaseItemSavedDataV2<T_SPR_NAME, T_INFO>, new()
{
	protected const string COIN_SPRITE_NAME = "prima-shop-coin-icon";
	protected const string CASH_SPRITE_NAME = "prima-shop-diamond-icon";
	
	public UIImageButton mBtnCandy;
	public UILabel mUnlockLabel;
	public UILabel mBuyMoneyNumber;
	public UISprite mBuyMoneyType;
	
	//One GUI per state, shown while in that state//
	public GameObject mUnlockGUI;
	public GameObject mBuyGUI;
	public GameObject mSelectGUI;
	public GameObject mSelectedGUI;
	
	protected ItemActions UnlockState;
	protected ItemActions BuyState;
	protected ItemActions SelectState;
	protected ItemActions SelectedState;
	protected ItemActions mCurrState;
	
	protected abstract void InitMoreUnlockState(ItemActions unlockState);
	protected abstract void InitMoreBuyState(ItemActions buyState);
	protected abstract void InitMoreSelectState(ItemActions selectState);
	protected abstract void InitMoreSelectedState(ItemActions selectedState);
	
	protected virtual void OnMoreInitItem(T_SPR_NAME sprName)
	{
	}
	
	/// <summary>
	/// Reads the saved state, then enters it; the hooks run before the first state is entered.
	/// </summary>
	public void OnCreate(int itemIndex, T_SPR_NAME sprName, T_INFO itemInfo)
	{
		mItemIndex = itemIndex;
		mSavedData = ReLoadItemSavedData(GetType(), itemIndex, sprName, itemInfo);
		
		UnlockState = CreateState(mUnlockGUI);
		BuyState = CreateState(mBuyGUI);
		SelectState = CreateState(mSelectGUI);
		SelectedState = CreateState(mSelectedGUI);
		
		InitMoreUnlockState(UnlockState);
		InitMoreBuyState(BuyState);
		InitMoreSelectState(SelectState);
		InitMoreSelectedState(SelectedState);
		
		OnMoreInitItem(sprName);
		
		ChangeState(GetStateByName(mSavedData.State));
	}
	
	/// <summary>
	/// The data is kept under the row script's type name and index; a row never saved starts as
	/// "BUY" once the player's level reaches the item's level, else as "UNLOCK".
	/// </summary>
	public static T_SAVED_DATA ReLoadItemSavedData(Type itemScriptType, int itemIndex, T_SPR_NAME sprName, T_INFO itemInfo)
	{
		T_SAVED_DATA savedData = new T_SAVED_DATA();
		savedData.SprName = sprName;
		savedData.ItemInfo = itemInfo;
		
		string defaultState = PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL) >= itemInfo.characterLevel ? "BUY" : "UNLOCK";
		savedData.Load(itemScriptType.Name + "_" + itemIndex, defaultState);
		
		return savedData;
	}
	
	private ItemActions CreateState(GameObject stateGUI)
	{
		ItemActions state = new ItemActions();
		
		// A row type may lack some of the GUIs.
		if(stateGUI != null) {
			stateGUI.SetActive(false);
			state.OnEnterState = delegate() {
				stateGUI.SetActive(true);
			};
			state.OnLeaveState = delegate() {
				stateGUI.SetActive(false);
			};
		}
		
		return state;
	}
	
	private ItemActions GetStateByName(string stateName)
	{
		switch(stateName) {
		case "BUY":
			return BuyState;
		case "SELECT":
			return SelectState;
		case "SELECTED":
			return SelectedState;
		default:
			return UnlockState;
		}
	}
	
	private string GetStateName(ItemActions state)
	{
		if(state == BuyState) {
			return "BUY";
		}
		if(state == SelectState) {
			return "SELECT";
		}
		if(state == SelectedState) {
			return "SELECTED";
		}
		return "UNLOCK";
	}
	
	/// <summary>
	/// The saved state is set before the new state's enter runs, so enter handlers may change it.
	/// </summary>
	protected void ChangeState(ItemActions newState)
	{
		if(newState == null || newState == mCurrState) {
			return;
		}
		
		if(mCurrState != null && mCurrState.OnLeaveState != null) {
			mCurrState.OnLeaveState();
		}
		
		mCurrState = newState;
		mSavedData.State = GetStateName(newState);
		
		if(newState.OnEnterState != null) {
			newState.OnEnterState();
		}
	}
	
	public void MarkItemSelectState()
	{
		ChangeState(SelectState);
	}
	
	public void MarkItemSelectedState()
	{
		ChangeState(SelectedState);
	}
	
	private void OnBtnBuyClicked()
	{
		if(mCurrState != null && mCurrState.OnBtnBuyClicked != null) {
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonAudio_pop1_2);
			mCurrState.OnBtnBuyClicked();
		}
	}
	
	private void OnImageClicked()
	{
		if(mCurrState != null && mCurrState.OnImageClicked != null) {
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonAudio_pop1_2);
			mCurrState.OnImageClicked();
		}
	}
	
	protected virtual void OnDestroy()
	{
	}
	
	#region Currency
	protected virtual PlayerInfo.InfoType GetCurrencyType()
	{
		return mSavedData.ItemInfo.currency == "coin" ? PlayerInfo.InfoType.COIN : PlayerInfo.InfoType.CASH;
	}
	
	protected virtual int GetPrice()
	{
		return mSavedData.ItemInfo.price;
	}
	
	protected string GetCurrencySpriteName()
	{
		return GetCurrencyType() == PlayerInfo.InfoType.COIN ? COIN_SPRITE_NAME : CASH_SPRITE_NAME;
	}
	
	protected bool IsEnoughCurrency()
	{
		return PlayerInfo.INSTANCE.GetInfo(GetCurrencyType()) >= GetPrice();
	}
	
	/// <summary>
	/// Runs enoughCallback when the player can pay the price, paying it first when
	/// isCurrencyDecreased, otherwise runs notEnoughCallback; either may be null.
	/// </summary>
	protected void CheckEnoughCurrencyCondition(Action enoughCallback, Action notEnoughCallback, bool isCurrencyDecreased)
	{
		if(IsEnoughCurrency()) {
			if(isCurrencyDecreased) {
				PlayerInfo.INSTANCE.DecInfo(GetCurrencyType(), GetPrice(), true);
			}
			
			if(enoughCallback != null) {
				enoughCallback();
			}
		} else if(notEnoughCallback != null) {
			notEnoughCallback();
		}
	}
	#endregion Currency
	
	#region GUI
	protected PopupShopScript GetPopupScript()
	{
		return GetRootScript().GetGlobalInfoHolderScript().GetShopPopupScript();
	}
	
	protected void ChangeLocalizedText(UILabel label, string text)
	{
		label.text = Localization.Localize(text);
	}
	
	/// <summary>
	/// Hovering shows the normal sprite too, and a disabled button the pressed one.
	/// </summary>
	protected void ChangeButtonState(UIImageButton button, string normalSpriteName, string pressedSpriteName)
	{
		button.normalSprite = normalSpriteName;
		button.hoverSprite = normalSpriteName;
		button.pressedSprite = pressedSpriteName;
		button.disabledSprite = pressedSpriteName;
		button.target.spriteName = normalSpriteName;
	}
	
	protected virtual void RefreshBuyGUI()
	{
		mBuyMoneyNumber.text = GetPrice().ToString();
		mBuyMoneyType.spriteName = GetCurrencySpriteName();
	}
	
	protected virtual void RefreshPopupBasicInfo()
	{
		GetPopupScript().PriceLabel.text = GetPrice().ToString();
		GetPopupScript().BuyMoneyType.spriteName = GetCurrencySpriteName();
	}
	#endregion GUI
}
