/*
 * Turns on the info sheets for the current platform and completes at once. In the editor it shows
 * myInfoSheetEditor if set, plus every all-SKU sheet. Otherwise it shows myInfoSheetIOS and, only
 * when that is set, the extra iOS sheets, then the all-SKU sheets.
 */
using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveInfoSheet
//
// This script determines what info sheet should show,
//---------------------------------------------------------------------------- 
public class ObjectiveInfoSheet : Objective
{
	public InfoSheet myInfoSheetEditor;
	public InfoSheet myInfoSheetIOS;
	public InfoSheet[] myAdditionalInfoSheetsIOS;
	public InfoSheet[] myInfoSheetAllSkus;
	
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "InfoSheet.png");
	}
	internal override void Init()
	{
		if (IsEditor()) {
			if(myInfoSheetEditor) {
				myInfoSheetEditor.Init();
				myInfoSheetEditor.TurnOn();
			}
		//Any for all
		foreach(InfoSheet i in myInfoSheetAllSkus) {
			i.Init();
			i.TurnOn();
		}
		} else { //Setup for iOS
			if(myInfoSheetIOS) {
				myInfoSheetIOS.Init();
				myInfoSheetIOS.TurnOn();
				//Only IOS
				foreach(InfoSheet i in myAdditionalInfoSheetsIOS) {
					i.Init();
					i.TurnOn();
				}
			}
			foreach(InfoSheet i in myInfoSheetAllSkus) {
				i.Init();
				i.TurnOn();
			}
		}
		CompletedMe();
	}
}
