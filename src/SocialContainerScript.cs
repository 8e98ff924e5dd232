using UnityEngine;
using System;

/// <summary>
/// On the social tab's container: entering the tab shows it, leaving hides it.
/// </summary>
public class SocialContainerScript : MonoBehaviour
{
	public event Action OnEnterSocialEvent;
	public event Action OnLeaveSocialEvent;
	
	void OnEnable()
	{
		if(OnEnterSocialEvent != null) {
			OnEnterSocialEvent();
		}
	}
	
	void OnDisable()
	{
		if(OnLeaveSocialEvent != null) {
			OnLeaveSocialEvent();
		}
	}
}
