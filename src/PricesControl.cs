using UnityEngine;

/// <summary>
/// Names the store's products.
/// </summary>
public class PricesControl : MonoBehaviour
{
	internal const string unlockLevels = "unlocklevels";
	internal const string coins500 = "coins500";
	internal const string coins2000 = "coins2000";
	internal const string coins5000 = "coins5000";
	internal const string coinMinter = "coinminter";
}
