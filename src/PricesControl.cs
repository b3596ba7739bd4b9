using UnityEngine;

/// <summary>
/// Names the store's products. Kept across scene loads, so the StoreKit listener beside it hears
/// every answer of the store.
/// </summary>
public class PricesControl : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	internal const string unlockLevels = "unlocklevels";
	internal const string coins500 = "coins500";
	internal const string coins2000 = "coins2000";
	internal const string coins5000 = "coins5000";
	internal const string coinMinter = "coinminter";
}
