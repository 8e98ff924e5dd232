/*
 * Extends the unlock dialog with a bone-animated hero for unlocked chameleons. The candy and place
 * views hide the hero and then fall back to the base behaviour. The chameleon view hides any
 * loaded sprites and shows the hero instead.
 */
using UnityEngine;

public class EndGameUnlockDialogWithChameleons : EndGameUnlockDialog
{
	public SmoothMoves.BoneAnimation HeroBoneAnimation;	
	
	public override void ShowUnlockedCandy (string unlockedCandySpriteName)
	{
		HeroBoneAnimation.gameObject.SetActive(false);

		base.ShowUnlockedCandy(unlockedCandySpriteName);
	}

	public override void ShowUnlockedPlace (string unlockedPlaceSpriteName)
	{
		HeroBoneAnimation.gameObject.SetActive(false);

		base.ShowUnlockedPlace(unlockedPlaceSpriteName);
	}

	public override void ShowUnlockedChameleon (string unlockedChameleonAnimationName)
	{
		if (mCandySprite != null)
		{
			mCandySprite.gameObject.SetActive(false);
		}
		if (mPlaceSprite != null)
		{
			mPlaceSprite.gameObject.SetActive(false);
		}
		HeroBoneAnimation.gameObject.SetActive(true);
		
		// The name passed in is the chameleon's RunAnimationName, queued at game end.
		HeroBoneAnimation.Play(unlockedChameleonAnimationName);
		
		Utility.Localize(UnlockMessageLabel, "Unlock chameleon 1");
		Utility.Localize(UnlockedLabel, "Unlock chameleon 2");
	}
}
