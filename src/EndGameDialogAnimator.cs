/*
 * Switches between an unlock dialog and a level-up dialog under this object. Each dialog is
 * created from its "EndGame/..." prefab on first request through Utility.LazyInstantiatePrefab,
 * and both the object and its script component are cached. Activating one dialog hides the other
 * only if the other has already been created. OnPopupClosed finds the object tagged
 * "EndGameTouramentRoot" and starts its ShowDialog coroutine.
 */
using UnityEngine;

public class EndGameDialogAnimator : MonoBehaviour
{
    public GameObject DialogRoot;
    protected GameObject mUnlockDialogObject;
    protected GameObject mLevelUpDialogObject;
    private EndGameUnlockDialog mUnlockDialogScript;
    private EndGameLevelUpDialogScript mLevelUpDialogScript;
    private EndGameTouramentScript mEndGameTouramentScript;

    public virtual GameObject GetUnlockDialogRoot()
    {
        // EndGameDialogAnimatorWithUnlockedChameleons overrides this to return an assigned object
        // instead of a prefab instance. The ref field is the one ActiveLevelUpDialogRoot checks.
        return Utility.LazyInstantiatePrefab("EndGame/EndGameUnlockDialog", this.gameObject, ref mUnlockDialogObject);
    }

    public EndGameUnlockDialog GetUnlockDialogScript()
    {
        if (mUnlockDialogScript == null)
        {
            mUnlockDialogScript = GetUnlockDialogRoot().GetComponent<EndGameUnlockDialog>();
        }
        return mUnlockDialogScript;
    }

    public GameObject GetLevelUpDialogRoot()
    {
        return Utility.LazyInstantiatePrefab("EndGame/EndGameLevelUpDialog", gameObject, ref mLevelUpDialogObject);
    }

    public EndGameLevelUpDialogScript GetLevelUpDialogScript()
    {
        if (mLevelUpDialogScript == null)
        {
            mLevelUpDialogScript = GetLevelUpDialogRoot().GetComponent<EndGameLevelUpDialogScript>();
        }
        return mLevelUpDialogScript;
    }

    public void ActiveUnlockDialogRoot()
    {
        // Checking the field rather than calling GetLevelUpDialogRoot avoids creating the other
        // dialog only to hide it.
        if (mLevelUpDialogObject != null)
        {
            mLevelUpDialogObject.SetActive(false);
        }
        GetUnlockDialogRoot().SetActive(true);
    }

    public void ActiveLevelUpDialogRoot()
    {
        if (mUnlockDialogObject != null)
        {
            mUnlockDialogObject.SetActive(false);
        }
        GetLevelUpDialogRoot().SetActive(true);
    }

    protected EndGameTouramentScript GetEndGameTouramentScript()
    {
        if (mEndGameTouramentScript == null)
        {
            mEndGameTouramentScript = GameObject.FindGameObjectWithTag("EndGameTouramentRoot").GetComponent<EndGameTouramentScript>();
        }
        return mEndGameTouramentScript;
    }

    void OnPopupClosed()
    {
        StartCoroutine(GetEndGameTouramentScript().ShowDialog());
    }
}
