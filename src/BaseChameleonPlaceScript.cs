using System;

/// <summary>
/// A row that is bought once and then selected; only one row of a list is selected at a time
/// (the subclasses deselect the previous one).
/// </summary>
public abstract class BaseChameleonPlaceScript<T_ROOT, T_SPR_NAME, T_INFO, T_SAVED_DATA> : BaseItemScriptV2<T_ROOT, T_SPR_NAME, T_INFO, T_SAVED_DATA>
	where T_ROOT : BaseRootScriptV1<T_INFO>
	where T_INFO : BaseShopInfo
	where T_SAVED_DATA : BaseItemSavedDataV2<T_SPR_NAME, T_INFO>, new()
{
	/// <summary>
	/// A locked row shows its unlock level; its image opens the pop-up without the buy part.
	/// </summary>
	protected override void InitMoreUnlockState(ItemActions unlockState)
	{
		unlockState.OnEnterState += delegate() {
			string text = Localization.Localize("Unlocks at level %i").Replace("%i", mSavedData.ItemInfo.characterLevel.ToString());
			ChangeLocalizedText(mUnlockLabel, text);
		};
		
		unlockState.OnImageClicked = delegate() {
			RefreshPopupBasicInfo();
			
			Action showCallback = delegate() {
				GetPopupScript().mBuyContainer.SetActive(false);
			};
			
			Action dismissCallback = delegate() {
				GetPopupScript().mBuyContainer.SetActive(true);
			};
			
			GetPopupScript().ShowFirstPopupUnlock(showCallback, dismissCallback);
		};
	}
	
	/// <summary>
	/// Confirming the pop-up pays the price and moves the row to select, from where it is selected;
	/// without enough currency the matching currency shop opens.
	/// </summary>
	protected override void InitMoreBuyState(ItemActions buyState)
	{
		buyState.OnEnterState += delegate() {
			RefreshBuyGUI();
		};
		
		buyState.OnBtnBuyClicked = delegate() {
			RefreshPopupBasicInfo();
			
			Action buyCallback = delegate() {
				CheckEnoughCurrencyCondition(delegate() {
					ChangeState(SelectState);
				}, delegate() {
					GetPopupScript().ShowIabPopup(GetCurrencyType());
				}, true);
			};
			
			GetPopupScript().ShowFirstPopupUnlock(buyCallback, null, null);
		};
		
		buyState.OnImageClicked = buyState.OnBtnBuyClicked;
	}
	
	protected override void InitMoreSelectState(ItemActions selectState)
	{
		selectState.OnBtnBuyClicked = delegate() {
			ChangeState(SelectedState);
		};
		
		selectState.OnImageClicked = selectState.OnBtnBuyClicked;
	}
	
	protected override void InitMoreSelectedState(ItemActions selectedState)
	{
		// Already selected: clicks do nothing here.
	}
}
