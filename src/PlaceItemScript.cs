/*
 * Customises a place shop item on top of the shared item base. It paints the candy button from the
 * item's sprite pair and adds a look to each state's enter hook. The buy, select and selected
 * states show the place image normally, the unlock state shows it dimmed, and buy and unlock clear
 * the image click action. Entering the selected state also moves the global current place index to
 * this item and returns the previously selected item to its select state.
 */
using UnityEngine;

public class PlaceItemScript : BaseChameleonPlaceScript<PlaceRootScript, ItemSpriteNames, PlaceShopInfo, PlaceItemSavedData>
{
	protected override void OnMoreInitItem(ItemSpriteNames sprName)
	{
		base.OnMoreInitItem(sprName);
		ChangeButtonState(mBtnCandy, sprName.NormalSpriteName, sprName.PressedSpriteName);
	}

	protected override void RefreshPopupBasicInfo ()
	{
		base.RefreshPopupBasicInfo();
		this.GetPopupScript().PlaceImage.spriteName = mSavedData.SprName.NormalSpriteName;
	}

	protected override void InitMoreBuyState(ItemActions buyState)
	{
		base.InitMoreBuyState(buyState);
		buyState.OnEnterState += delegate()
		{
			this.EnablePlaceImage(true);
		};
		// No action for Image
		buyState.OnImageClicked = null;
	}
	protected override void InitMoreUnlockState(ItemActions unlockState)
	{
		base.InitMoreUnlockState(unlockState);
		unlockState.OnEnterState += delegate()
		{
			this.EnablePlaceImage(false);
		};
		// No action for Image
		unlockState.OnImageClicked = null;
	}
	protected override void InitMoreSelectState(ItemActions selectState)
	{
		base.InitMoreSelectState(selectState);
		selectState.OnEnterState += delegate()
		{
			this.EnablePlaceImage(true);
		};
	}
	protected override void InitMoreSelectedState(ItemActions selectedState)
	{
		base.InitMoreSelectedState(selectedState);
		selectedState.OnEnterState += delegate()
		{
			// Pre-Mark the state of previous selected character
			if(GamePlayConfigs.INSTANCE.CurrPlaceIndex != -1 && GamePlayConfigs.INSTANCE.CurrPlaceIndex != this.mItemIndex)
			{
				this.GetRootScript().GetItemObject(GamePlayConfigs.INSTANCE.CurrPlaceIndex).GetComponent<PlaceItemScript>().MarkItemSelectState();
			}
			
			// Change Blocking Image to make it lighter
			GamePlayConfigs.INSTANCE.CurrPlaceIndex = this.mItemIndex;
			this.EnablePlaceImage(true);
		};
	}

	#region Others Functions

	/// <summary>
	/// Enabled passes the normal sprite in both name slots; disabled puts the pressed sprite first
	/// and the normal one second.
	/// </summary>
	private void EnablePlaceImage(bool isPlaceImageEnabled)
	{
		if(isPlaceImageEnabled)// Enabled = select
		{
			// Mark
			ChangeButtonState(mBtnCandy, mSavedData.SprName.NormalSpriteName, mSavedData.SprName.NormalSpriteName);
		}
		else
		{
			// Disable
			ChangeButtonState(mBtnCandy, mSavedData.SprName.PressedSpriteName, mSavedData.SprName.NormalSpriteName);
		}
	}
	#endregion Others Functions
}
