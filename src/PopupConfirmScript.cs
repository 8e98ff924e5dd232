/*
 * Yes sets the restore-requested flag, asks the billing plugin to query inventory for the listed
 * product ids, then closes the popup.
 */
using UnityEngine;

public class PopupConfirmScript : GPopupScript
{
	private void OnBtnYesClicked(){
		GoogleIABManager.IsRestoreTransactionRequested = true;
		string[] skus =  new string[] {
			"com.melvifen.candymeleon.iap.001",
			"com.melvifen.candymeleon.iap.002",
			"com.melvifen.candymeleon.iap.003",
			"com.melvifen.candymeleon.iap.004",
			"com.melvifen.candymeleon.iap.005",
			"com.melvifen.candymeleon.iap.103",
			"com.melvifen.candymeleon.iap.104",
			"com.melvifen.candymeleon.iap.201",
			"com.melvifen.candymeleon.iap.202",
			"com.melvifen.candymeleon.iap.203"
		}; 
		GoogleIAB.queryInventory(skus);
		
		Dismiss();
	}
}
