/*
 * Only empty gizmo and draw hooks; this component does nothing.
 */
using UnityEngine;

public class MenuObject : MonoBehaviour
{
	void OnDrawGizmos()
	{
	}
	
	private void DrawMenu()
	{
	}
}
