/*
 * When Activate is called, switches off every active PlasmaBullet within 2 units of this object.
 */
using UnityEngine;

public class DestroyPlasmaBullets : MonoBehaviour
{
	PlasmaBullet[] allPlasmaBullets;
	float areaSize = 4.0f;
	
	void Start ()
	{
		// Only bullets that exist at Start are ever checked.
		allPlasmaBullets = (PlasmaBullet[]) FindObjectsOfType(typeof(PlasmaBullet));
	}
	
	internal void Activate ()
	{
		foreach(PlasmaBullet plasmaBullet in allPlasmaBullets) {
			if(!plasmaBullet.isOn) {
				continue;	
			}
			float distance = (transform.position - plasmaBullet.transform.position).sqrMagnitude;
			
			// Comparing squared distance to 4 gives a 2-unit radius. For example, a bullet 1.5
			// away gives 2.25 and is switched off.
			if(distance<areaSize) {
				plasmaBullet.SetState(false);	
			}
		}
	}
}
