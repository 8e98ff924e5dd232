/*
 * Hides the buy container while this component is enabled and shows it again when the component is
 * disabled.
 */
using UnityEngine;

public class CandyPopupModeScript : MonoBehaviour {

	public GameObject mBuyContainer;
	
	void OnEnable()
	{
		mBuyContainer.SetActive(false);
	}
	
	void OnDisable()
	{
		mBuyContainer.SetActive(true);
	}
}
