public class ChameleonSavedData : BaseItemSavedDataV2<HeroAnimationNames, ChameleonShopInfo>
{
	/// <summary>
	/// The selected chameleon is the skin that the game reads: its suffix, e.g. "gold" from
	/// "Run_gold".
	/// </summary>
	public override string State {
		get {
			return base.State;
		}
		set {
			base.State = value;
			if(value == "SELECTED") {
				LevelExpCalculator.INSTANCE.SetSelectedSkin(SprName.RunAnimationName.Substring("Run_".Length));
			}
		}
	}
}
