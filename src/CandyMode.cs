using UnityEngine;

/// <summary>
/// HUD pop-up for a meal (several treats at once); shows the sprite of the mode and removes itself
/// after a short time.
/// </summary>
public class CandyMode : MonoBehaviour
{
	private const float kShowTime = 0.5f;

	public tk2dSprite modeSprite;

	public void loadMode(int mode)
	{
		modeSprite.SetSprite("mode" + mode);
		modeSprite.Build();
		Destroy(this.gameObject, kShowTime);
	}
}
