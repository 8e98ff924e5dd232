/*
 * Drives one playable-character entry in the chameleon tab. The hero animation runs while the item
 * is selected and idles otherwise, and the selected item loops a move sound while the tab is
 * shown. Entering the selected state demotes the previously selected item, found through the
 * shared CurrChameleonIndex, and records its own index there. Handlers on the tab's enter and
 * leave events start and stop the sound, and OnDestroy removes them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SmoothMoves;

public class ChameleonItemScript : BaseChameleonPlaceScript<ChameleonRootScript, HeroAnimationNames, ChameleonShopInfo, ChameleonSavedData>
{	
	public BoneAnimation HeroAnimation;
	
	protected override void OnMoreInitItem (HeroAnimationNames sprName)
	{
		base.OnMoreInitItem (sprName);
		
		PlayHeroAnimation();		
		GetRootScript().GetChameleonsTabScript().OnEnterTab += OnEnterChameleonTab;
		GetRootScript().GetChameleonsTabScript().OnLeaveTab += OnLeaveChameleonTab;		
	}
	
	protected void OnEnterChameleonTab() {
		PlayHeroAnimation();		
		
		if(mCurrState == SelectedState) {
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.moveAudio_move0);
			// The coroutine is started by name so that StopCoroutine with the same name can stop
			// it when the tab or the selected state is left.
			this.StartCoroutine("PlaySound");									
		}
	}
	
	protected void OnLeaveChameleonTab() {
		if(mCurrState == SelectedState) {
			Debug.Log("OnLeaveChameleonTab");
			this.StopCoroutine("PlaySound");
		}
	}
	
	private void PlayHeroAnimation() {
		// For example, names built from "green" play Run_green when the item is selected and
		// Idle_green otherwise.
		if(mSavedData.State == "SELECTED") {
			HeroAnimation.Play(mSavedData.SprName.RunAnimationName);
		} else {
			HeroAnimation.Play(mSavedData.SprName.IdleAnimationName);
		}
	}
	
	protected override void RefreshPopupBasicInfo ()
	{		
		base.RefreshPopupBasicInfo ();
		
		ChangeLocalizedText(GetPopupScript().ChameleonTitleLabel, mSavedData.ItemInfo.Title);
		ChangeLocalizedText(GetPopupScript().ChameleonDescriptionLabel, mSavedData.ItemInfo.Description);
	}
	
	private void EnableSelectPopupForState(ItemActions state) {
		// The image and the button open the same popup. Its first callback selects this item, the
		// second switches the buy button to Select and hides the bar, price and currency, and the
		// third restores Buy and shows them again.
		state.OnBtnBuyClicked = delegate() {
			
			Action dismissCallback = delegate() {				
				ChangeState(SelectedState); 				
			};
			
			Action backCallback = delegate() {								
				RefreshPopupBasicInfo();
				ChangeLocalizedText(GetPopupScript().BuyLabel, "Select");
				
				//Hide audience - for select and select state//
				GetPopupScript().BarObj.SetActive(false);
				GetPopupScript().PriceLabel.gameObject.SetActive(false);
				GetPopupScript().BuyMoneyType.gameObject.SetActive(false);
			};
			
			Action secondDismissCallback = delegate() {
				ChangeLocalizedText(GetPopupScript().BuyLabel, "Buy");
				
				//Show audience - for select and select state//
				GetPopupScript().BarObj.SetActive(true);
				GetPopupScript().PriceLabel.gameObject.SetActive(true);
				GetPopupScript().BuyMoneyType.gameObject.SetActive(true);
			};
						
			GetPopupScript().ShowFirstPopupUnlock(dismissCallback, backCallback, secondDismissCallback);
		};
		
		state.OnImageClicked = state.OnBtnBuyClicked;
	}

	protected override void InitMoreSelectState (ItemActions selectState)
	{
		base.InitMoreSelectState (selectState);
		
		selectState.OnEnterState += delegate() {
			PlayHeroAnimation();
		};
		
		EnableSelectPopupForState(selectState);
	}

	protected override void InitMoreSelectedState (ItemActions selectedState)
	{
		base.InitMoreSelectedState (selectedState);
		
		selectedState.OnEnterState += delegate() {
			// The previous item is looked up by its position among the table's children, which
			// relies on the children keeping item order. A value of -1 means no item is selected
			// yet.
			if(GamePlayConfigs.INSTANCE.CurrChameleonIndex != -1 && GamePlayConfigs.INSTANCE.CurrChameleonIndex != mItemIndex) {
				GameObject lastSelectedItem = GetRootScript().GetItemObject(GamePlayConfigs.INSTANCE.CurrChameleonIndex);
				ChameleonItemScript lastSelectedItemScript = lastSelectedItem.GetComponent<ChameleonItemScript>();
				
				lastSelectedItemScript.MarkItemSelectState();
				
			}	
			
			GamePlayConfigs.INSTANCE.CurrChameleonIndex = mItemIndex;
					
			PlayHeroAnimation();	
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.moveAudio_move0); 
			this.StartCoroutine("PlaySound");			
		};
		
		selectedState.OnLeaveState += delegate() {
			Debug.Log("StopCoroutine");
			this.StopCoroutine("PlaySound");
		};
		
		EnableSelectPopupForState(selectedState);
	}
	
	/// <summary>
	/// Loops until stopped, playing one sound after 0.35 s and another 0.2 s later, so two sounds
	/// play every 0.55 s.
	/// </summary>
	private IEnumerator PlaySound() {
		while(true) {
			yield return new WaitForSeconds(0.35f);
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.moveAudio_move0);
			
			yield return new WaitForSeconds(0.2f);
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.moveAudio_move0);
		}
	} 
		
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		
		//Unregister from ChameleonTab//
		if(GetRootScript().GetChameleonsTabScript() != null) {
			GetRootScript().GetChameleonsTabScript().OnEnterTab -= OnEnterChameleonTab;					
			GetRootScript().GetChameleonsTabScript().OnLeaveTab -= OnLeaveChameleonTab;
		}		
	}
}
