using UnityEngine;
using System.Collections;

/// <summary>
/// On the "GameManager" object: shows a completed mission's name in a dialog for a few seconds.
/// The label keeps the last text after the dialog hides.
/// </summary>
public class MissionDialogAnimation : MonoBehaviour
{
	private const float kShowTime = 2f;

	public GameObject missionDialog;
	public UILabel missionLabel;

	public void ShowCompletedMissionDialog(string text)
	{
		missionLabel.text = text;
		missionDialog.SetActive(true);
		// A second mission completed while shown restarts the time.
		StopCoroutine("HideMissionDialog");
		StartCoroutine("HideMissionDialog");
	}

	IEnumerator HideMissionDialog()
	{
		yield return new WaitForSeconds(kShowTime);
		missionDialog.SetActive(false);
	}
}
