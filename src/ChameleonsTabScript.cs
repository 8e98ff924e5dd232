using UnityEngine;
using System;

/// <summary>
/// On the chameleon tab's container: entering the tab shows it, leaving hides it.
/// </summary>
public class ChameleonsTabScript : MonoBehaviour
{
	public event Action OnEnterTab;
	public event Action OnLeaveTab;
	
	void OnEnable()
	{
		if(OnEnterTab != null) {
			OnEnterTab();
		}
	}
	
	void OnDisable()
	{
		if(OnLeaveTab != null) {
			OnLeaveTab();
		}
	}
}
