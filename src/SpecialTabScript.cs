using UnityEngine;

/// <summary>
/// Buys the special products; the scene sets each product's store id. A paid product turns its
/// mode on, which the row's UI action shows.
/// </summary>
public class SpecialTabScript : MonoBehaviour
{
	public string NoAdsProductId;
	public string UnlimitedHeartProductId;
	
	void Awake()
	{
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
	}
	
	void OnDestroy()
	{
		GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
	}
	
	/// <summary>
	/// productKey is a SpecialRootScript key; the purchase's result comes back through the billing
	/// events.
	/// </summary>
	public void PerformIAPTransaction(string productKey)
	{
		if(productKey == SpecialRootScript.NO_ADS_KEY) {
			GoogleIAB.purchaseProduct(NoAdsProductId);
		} else if(productKey == SpecialRootScript.UNLIMITED_KEY) {
			GoogleIAB.purchaseProduct(UnlimitedHeartProductId);
		}
	}
	
	private void OnPurchaseSucceeded(string sku)
	{
		if(sku == NoAdsProductId) {
			PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.NO_ADS, 1, true);
		} else if(sku == UnlimitedHeartProductId) {
			PlayerInfo.INSTANCE.SetInfo(PlayerInfo.InfoType.UNLIMITED_HEART, 1, true);
		}
	}
}
