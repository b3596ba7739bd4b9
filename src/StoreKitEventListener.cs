using UnityEngine;
using Prime31;

 
public class StoreKitEventListener : MonoBehaviour
{
	PricesControl pricesControl;
}
