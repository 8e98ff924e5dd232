/*
 * Holds the level-up dialog's label references and has no behaviour of its own.
 */
using UnityEngine;

public class EndGameLevelUpDialogScript : MonoBehaviour
{
    public UILabel levelUpLabel;

    public UILabel leveUpScoreBonusLabel;
    public UILabel leveUpCoinLabel;
    public UILabel leveUpDiamondLabel;
}
