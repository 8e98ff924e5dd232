/*
 * Handles clicks on the shared top-bar and shop buttons, choosing the action from the clicked
 * GameObject's name and, for shop items, from its parent's name. A click sound is played first,
 * then at most one branch runs. That branch opens or closes a dialog through UniversalBarManager,
 * spends diamonds on hearts or coins via PlayerInfo, starts a store purchase, posts the score, or
 * logs an analytics event. The sound is played even when the action then returns early.
 */
using System;
using UnityEngine;

public class UniversalBar : MonoBehaviour
{
	private string nameTmp = string.Empty;

	private void OnClick()
	{
		// Close buttons and the five-heart button get their own sounds; every other name,
		// including ones with no action below, gets the default click.
		if (base.gameObject.name == "ClosePopUpBtn" || base.gameObject.name.Equals("CloseBtn"))
		{
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonCloseAudio_pop2_2);
		}
		else if (base.gameObject.name == "X5HeartBtn")
		{
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.coin_blast_1);
		}
		else
		{
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.buttonAudio_pop1_2);
		}
		if (base.gameObject.name == "groupHeartBtn" || base.gameObject.name == "addHeartBtn")
		{
			// With unlimited hearts, the heart dialog is not opened and no session is counted.
			if (PlayerInfo.INSTANCE.IsUnlimitedHeartMode())
			{
				return;
			}
			UniversalBarManager.INSTANCE.ShowDialogViewWithName(true, "HeartDialogView");
			TaskLoader.Instance.IncreaseGameSession();
		}
		else if (base.gameObject.name == "groupCoinBtn" || base.gameObject.name == "addCoinBtn")
		{
			UniversalBarManager.INSTANCE.ShowDialogViewWithName(true, "CoinDialogView");
		}
		else if (base.gameObject.name == "groupDiamondBtn" || base.gameObject.name == "addDiamondBtn")
		{
			UniversalBarManager.INSTANCE.ShowDialogViewWithName(true, "DiamondDialogView");
		}
		else if (base.gameObject.name == "CloseBtn")
		{
			UniversalBarManager.INSTANCE.ShowDialogViewWithName(false, string.Empty);
		}
		else if (base.gameObject.name == "X5HeartBtn")
		{
			// Five diamonds buy five hearts, and the flying-heart animation starts from the buy
			// button's position before the balances change. Without enough diamonds, the diamond
			// shop opens instead.
			if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.DIAMOND) >= 5)
			{
				UniversalBarManager.INSTANCE.StartAnimationWithType(FlyingType.FLYING_HEART, UniversalBarManager.INSTANCE.fromBuyHeart.transform.localPosition);
				PlayerInfo.INSTANCE.DecInfo(PlayerInfo.InfoType.DIAMOND, 5, true);
				PlayerInfo.INSTANCE.IncInfo(PlayerInfo.InfoType.HEART, 5, true);
			}
			else
			{
				UniversalBarManager.INSTANCE.ShowDialogViewWithName(true, "DiamondDialogView");
			}
		}
		else if (base.gameObject.name == "UnlimitedHeartBtn")
		{
			// Starts a store purchase for the unlimited-heart product; nothing here changes hearts
			// directly.
			GoogleIAB.purchaseProduct("com.melvifen.candymeleon.iap.203");
		}
		else if (base.gameObject.name == "Buy Coin Button")
		{
			// The coin tier comes from the parent's name. Diamonds spent and coins granted are:
			// Coin 1 costs 1 for 100, Coin 2 costs 10 for 1000, Coin 3 costs 25 for 3000, Coin 4
			// costs 50 for 7000, and Coin 5 costs 100 for 15000.
			this.nameTmp = base.gameObject.transform.parent.name;
			bool flag = false;
			if (this.nameTmp == "Coin 1")
			{
				if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.DIAMOND) >= 1)
				{
					flag = true;
					PlayerInfo.INSTANCE.DecInfo(PlayerInfo.InfoType.DIAMOND, 1, true);
					UniversalBarManager.INSTANCE.MakeFlyingEffectAndChangeInfoForIAB(FlyingAnimationType.COIN, FlyingDirection.FORWARD, 100, base.gameObject, null);
				}
			}
			else if (this.nameTmp == "Coin 2")
			{
				if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.DIAMOND) >= 10)
				{
					flag = true;
					PlayerInfo.INSTANCE.DecInfo(PlayerInfo.InfoType.DIAMOND, 10, true);
					UniversalBarManager.INSTANCE.MakeFlyingEffectAndChangeInfoForIAB(FlyingAnimationType.COIN, FlyingDirection.FORWARD, 1000, base.gameObject, null);
				}
			}
			else if (this.nameTmp == "Coin 3")
			{
				if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.DIAMOND) >= 25)
				{
					flag = true;
					PlayerInfo.INSTANCE.DecInfo(PlayerInfo.InfoType.DIAMOND, 25, true);
					UniversalBarManager.INSTANCE.MakeFlyingEffectAndChangeInfoForIAB(FlyingAnimationType.COIN, FlyingDirection.FORWARD, 3000, base.gameObject, null);
				}
			}
			else if (this.nameTmp == "Coin 4")
			{
				if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.DIAMOND) >= 50)
				{
					flag = true;
					PlayerInfo.INSTANCE.DecInfo(PlayerInfo.InfoType.DIAMOND, 50, true);
					UniversalBarManager.INSTANCE.MakeFlyingEffectAndChangeInfoForIAB(FlyingAnimationType.COIN, FlyingDirection.FORWARD, 7000, base.gameObject, null);
				}
			}
			else if (this.nameTmp == "Coin 5" && PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.DIAMOND) >= 100)
			{
				flag = true;
				PlayerInfo.INSTANCE.DecInfo(PlayerInfo.InfoType.DIAMOND, 100, true);
				UniversalBarManager.INSTANCE.MakeFlyingEffectAndChangeInfoForIAB(FlyingAnimationType.COIN, FlyingDirection.FORWARD, 15000, base.gameObject, null);
			}
			// flag stays false for an unknown parent name or a balance below the price; either way
			// the diamond shop opens.
			if (!flag)
			{
				UniversalBarManager.INSTANCE.ShowDialogViewWithName(true, "DiamondDialogView");
			}
		}
		else if (base.gameObject.name == "Buy Diamond Button")
		{
			this.nameTmp = base.gameObject.transform.parent.name;
			// The item's position is registered under its product id before the purchase starts; a
			// parent name outside Diamond 1 to 5 does nothing.
			Vector3 actualPosForItemOfListView = UniversalBarManager.INSTANCE.GetActualPosForItemOfListView(base.gameObject);
			if (this.nameTmp == "Diamond 1")
			{
				UniversalBarManager.INSTANCE.AddDiamondItemPos("com.melvifen.candymeleon.iap.001", actualPosForItemOfListView);
				GoogleIAB.purchaseProduct("com.melvifen.candymeleon.iap.001");
			}
			else if (this.nameTmp == "Diamond 2")
			{
				UniversalBarManager.INSTANCE.AddDiamondItemPos("com.melvifen.candymeleon.iap.002", actualPosForItemOfListView);
				GoogleIAB.purchaseProduct("com.melvifen.candymeleon.iap.002");
			}
			else if (this.nameTmp == "Diamond 3")
			{
				UniversalBarManager.INSTANCE.AddDiamondItemPos("com.melvifen.candymeleon.iap.003", actualPosForItemOfListView);
				GoogleIAB.purchaseProduct("com.melvifen.candymeleon.iap.003");
			}
			else if (this.nameTmp == "Diamond 4")
			{
				UniversalBarManager.INSTANCE.AddDiamondItemPos("com.melvifen.candymeleon.iap.004", actualPosForItemOfListView);
				GoogleIAB.purchaseProduct("com.melvifen.candymeleon.iap.004");
			}
			else if (this.nameTmp == "Diamond 5")
			{
				UniversalBarManager.INSTANCE.AddDiamondItemPos("com.melvifen.candymeleon.iap.005", actualPosForItemOfListView);
				GoogleIAB.purchaseProduct("com.melvifen.candymeleon.iap.005");
			}
		}
		else if (!(base.gameObject.name == "GameCenterBtn"))
		{
			if (base.gameObject.name == "ShareFacebookBtn")
			{
				// Sharing posts the static score and the current level.
				GameFacebook.instance.PostScoreToWall(EatCandy.score, GameManager.currenLevel);
			}
			else if (base.gameObject.name == "ShareTwittterBtn")
			{
				GameTwitter.instance.PostToTwitter(EatCandy.score, GameManager.currenLevel);
			}
			else if (base.gameObject.name == "ReviceBtn")
			{
				// ReviceBtn only logs an analytics event and a page view here.
				FlurryAgent.Instance.logEvent("Life Reduced");
				FlurryAgent.Instance.onPageView();
			}
		}
	}
}
