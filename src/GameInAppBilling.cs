/*
 * Starts Google Play in-app billing with the app's public key on Awake, then on Start opens an
 * analytics session and queries the store inventory for seven product SKUs; the analytics session
 * ends when the application quits.
 */
using UnityEngine;

public class GameInAppBilling : MonoBehaviour
{
    void Awake () {
		// setup our public key for use with the plugin
		string key = @"YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		GoogleIAB.init( key );
	}

	void Start ()
	{
        FlurryAgent.Instance.onStartSession("YOUR_FLURRY_API_KEY"); // your api key
        string[] skus = { "com.melvifen.candymeleon.iap.001", "com.melvifen.candymeleon.iap.002", "com.melvifen.candymeleon.iap.003",
            "com.melvifen.candymeleon.iap.004", "com.melvifen.candymeleon.iap.005", "com.melvifen.candymeleon.iap.202", "com.melvifen.candymeleon.iap.203" };
		GoogleIAB.queryInventory( skus );
    }

    private void OnApplicationQuit()
    {
        FlurryAgent.Instance.onEndSession();
    }
}
