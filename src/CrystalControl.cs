/*
 * A thin wrapper over native functions linked into the iOS build through "__Internal". On any
 * other platform, Activate and Deactivate do nothing and IsActive reports false, so the native
 * symbols are only called on the iPhone player.
 */
using UnityEngine;

public class CrystalControl : MonoBehaviour
{
	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void closeCrystalSession();

	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void deactivateCrystalUI();

	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern bool isCrystalUIActive();

	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void activateCrystalUI();



	internal void Activate()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		activateCrystalUI();
	}

	internal void Deactivate()
	{	
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		deactivateCrystalUI();
	}

	internal bool IsActive()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return false;
		}

		return isCrystalUIActive();

	}
}
