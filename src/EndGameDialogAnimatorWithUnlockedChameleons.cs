using UnityEngine;

/// <summary>
/// Uses an unlock dialog set in the inspector instead of creating the prefab.
/// </summary>
public class EndGameDialogAnimatorWithUnlockedChameleons : EndGameDialogAnimator
{
    public GameObject UnlockDialogRoot;

    public override GameObject GetUnlockDialogRoot()
    {
        // Returns the assigned object, kept as the unlock dialog so that the level-up dialog
        // hides it; nothing is created and no null check is made.
        return mUnlockDialogObject = UnlockDialogRoot;
    }
}
