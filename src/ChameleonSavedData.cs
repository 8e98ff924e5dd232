public class ChameleonSavedData : BaseItemSavedDataV2<HeroAnimationNames, ChameleonShopInfo>
{
}
