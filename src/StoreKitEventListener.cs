/*
 * Routes StoreKit purchase and restore events to whichever purchase, powerups or options component
 * is present, and records bought goods in PlayerPrefs. OnEnable and OnDisable add and remove the
 * same five handlers, so the static events do not call this listener while it is disabled.
 * Handlers look up their targets on the main camera, or by search for the options screen, and most
 * calls are skipped when their target is absent.
 */
using UnityEngine;
using Prime31;

 
/// <summary>
/// Rides on the shared PricesControl object and hands each answer of the store to the purchase
/// screen that is open.
/// </summary>
public class StoreKitEventListener : MonoBehaviour
{
	PricesControl pricesControl;
	
	void OnEnable()
	{
		StoreKitBinding.purchaseSuccessfulEvent += purchaseSuccessful;
		StoreKitBinding.purchaseCancelledEvent += purchaseCancelled;
		StoreKitBinding.purchaseFailedEvent += purchaseFailed;
		StoreKitBinding.restoreTransactionsFinishedEvent += restoreTransactionsFinished;
		StoreKitBinding.restoreTransactionsFailedEvent += restoreTransactionsFailed;
	}
	
	void OnDisable()
	{
		StoreKitBinding.purchaseSuccessfulEvent -= purchaseSuccessful;
		StoreKitBinding.purchaseCancelledEvent -= purchaseCancelled;
		StoreKitBinding.purchaseFailedEvent -= purchaseFailed;
		StoreKitBinding.restoreTransactionsFinishedEvent -= restoreTransactionsFinished;
		StoreKitBinding.restoreTransactionsFailedEvent -= restoreTransactionsFailed;
	}
	
	void purchaseSuccessful(StoreKitTransaction transaction)
	{
		string product = transaction.productIdentifier;
		PowerupsControl powerupsControl = Camera.main.GetComponent<PowerupsControl>();
		
		// The unlock goes first to the level select purchase screen, then to the powerups purchase
		// screen; when neither is present, a LevelList on the main camera is expected.
		if (product == PricesControl.unlockLevels)
		{
			LevelSelectPurchaseControl levelPurchase = Camera.main.GetComponent<LevelSelectPurchaseControl>();
			PowerupsPurchaseControl powerupsPurchase = Camera.main.GetComponent<PowerupsPurchaseControl>();
			if (levelPurchase) levelPurchase.HasPurchasedUnlock();
			else if (powerupsPurchase) powerupsPurchase.HasPurchasedUnlock();
			else Camera.main.GetComponent<LevelList>().PurchasedUnlockLevels();	// a restore, in Options
		}
		else if (product == PricesControl.coinMinter)
		{
			// Stored before the screen is notified, so the minter is recorded even with no
			// powerups screen open.
			PlayerPrefs.SetInt("CoinMinter", 1);
			if (powerupsControl) powerupsControl.PurchasedMinter();
		}
		else
		{
			// Any product other than the unlock or the minter pays coins: 500, unless it matches
			// the 2000 or 5000 pack.
			int coins = 500;
			if (product == PricesControl.coins2000) coins = 2000;
			if (product == PricesControl.coins5000) coins = 5000;
			
			// Coins are added to the saved total: e.g. 120 plus a 2000 pack gives 2120.
			PlayerPrefs.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") + coins);
			if (powerupsControl) powerupsControl.PurchasedCoins(coins);
		}
	}
	
	void purchaseCancelled(string error)
	{
		LevelSelectControl levelSelect = Camera.main.GetComponent<LevelSelectControl>();
		PowerupsPurchaseControl powerupsPurchase = Camera.main.GetComponent<PowerupsPurchaseControl>();
		// Both screens are told if both are present; this is not the either-or order used for the
		// unlock.
		if (levelSelect) levelSelect.PurchaseCancelled();
		if (powerupsPurchase) powerupsPurchase.PurchaseCancelled();
	}
	
	void purchaseFailed(string error)
	{
		Debug.Log("Purchase failed: " + error);
		LevelSelectControl levelSelect = Camera.main.GetComponent<LevelSelectControl>();
		PowerupsPurchaseControl powerupsPurchase = Camera.main.GetComponent<PowerupsPurchaseControl>();
		if (levelSelect) levelSelect.PurchaseFailed();
		if (powerupsPurchase) powerupsPurchase.PurchaseError();
	}
	
	void restoreTransactionsFinished()
	{
		InputManagerOptions options = FindObjectOfType(typeof(InputManagerOptions)) as InputManagerOptions;
		if (options) options.RestoreSuccess();
	}
	
	void restoreTransactionsFailed(string error)
	{
		Debug.Log("Restore failed: " + error);
		InputManagerOptions options = FindObjectOfType(typeof(InputManagerOptions)) as InputManagerOptions;
		if (options) options.RestoreEnd();
	}
}
