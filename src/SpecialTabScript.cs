using UnityEngine;

/// <summary>
/// Buys the special products; the scene sets each product's store id.
/// </summary>
public class SpecialTabScript : MonoBehaviour
{
	public string NoAdsProductId;
	public string UnlimitedHeartProductId;
	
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
}
