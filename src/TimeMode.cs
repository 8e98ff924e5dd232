using UnityEngine;

/// <summary>
/// HUD pop-up for a time change in time attack: 105 is the +3 s bonus, 106 the -2 s for a miss and
/// 107 the -4 s for a bad treat (see EatCandy). It removes itself after a short time.
/// </summary>
public class TimeMode : MonoBehaviour
{
	private const float kShowTime = 0.5f;

	public UILabel timeLabel;

	public void loadMode(int mode)
	{
		switch (mode)
		{
		case 105:
			timeLabel.text = "+3";
			break;
		case 106:
			timeLabel.text = "-2";
			break;
		case 107:
			timeLabel.text = "-4";
			break;
		}
		Destroy(this.gameObject, kShowTime);
	}
}
