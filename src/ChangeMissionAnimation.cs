using UnityEngine;

/// <summary>
/// On each mission slot of the tournament results: shows the mission that replaced a completed one
/// at missionIndex, growing the slot back in.
/// </summary>
public class ChangeMissionAnimation : MonoBehaviour
{
	private const float kDuration = 0.3f;

	public int missionIndex;

	public UILabel firstLineLabel;
	public UILabel secondLineLabel;
	public UILabel coinLabel;
	public UILabel xpLabel;
	public GameObject completedSprite;

	public void StartAnimation()
	{
		MissionInfo missionInfo = MissionModelCal.INSTANCE.ActiveMissions()[missionIndex];
		firstLineLabel.text = missionInfo.firstLine;
		secondLineLabel.text = missionInfo.secondLine;
		coinLabel.text = missionInfo.coins.ToString();
		xpLabel.text = missionInfo.xp.ToString();
		completedSprite.SetActive(false);

		TweenScale tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.from = Vector3.zero;
		tweenScale.to = transform.localScale;
		tweenScale.duration = kDuration;
		tweenScale.Play(true);
	}
}
