using UnityEngine;

public class StatusBarScript : MonoBehaviour
{
	public UILabel StatusBarCoinLabel;
	public UILabel StatusBarDiamondLabel;
}
