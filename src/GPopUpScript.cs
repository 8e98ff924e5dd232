/*
 * Popup base behaviour: Show activates the game object, and Dismiss deactivates it after playing
 * the shared close clip when the protected flag is true.
 */
using UnityEngine;

public class GPopupScript : MonoBehaviour
{
	protected bool mTurnOnDismissedSoundOfBase;

	public virtual void Show()
	{
		gameObject.SetActive (true);
	}

	public virtual void Dismiss()
	{
		Debug.Log ("mTurnOnDismissedSoundOfBase: " + mTurnOnDismissedSoundOfBase);
		if(mTurnOnDismissedSoundOfBase)
		{
			AudioManager.Instance.PlayOneShotWithClip (AudioManager.Instance.buttonCloseAudio_pop2_2);
		}
		
		gameObject.SetActive (false);
	}
}
