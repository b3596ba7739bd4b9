/*
 * Draws the walked part of a path with two child line renderers, both spanning from the path start
 * to the player. The first lists points in path order and ends at the player; the second starts at
 * the player and lists the points in reverse. Paths with fewer than two points hide both
 * renderers.
 */
using UnityEngine;

public class PlayerPathRenderer : MonoBehaviour
{

	LineRenderer [] myLineRenderers;
	bool isActive;

	Player thePlayer;

	void Awake ()
	{
		myLineRenderers = GetComponentsInChildren <LineRenderer> ();
		isActive = false;
		foreach (LineRenderer lr in myLineRenderers) {
			lr.enabled = false;
		}
	}

	public void Init (Player thePlayer)
	{
		this.thePlayer = thePlayer;
	}

public void RenderPath (Vector3 [] path, int pathPosition)
{
	if (path.Length < 2) {
		if (isActive) {
			Deactivate ();
		}
		return;
	}
	if (!isActive) {
		Activate ();
	}
	// With pathPosition 2, each line gets three points: path[0], path[1] and the player.
	myLineRenderers [0].SetVertexCount (pathPosition + 1);
	myLineRenderers [1].SetVertexCount (pathPosition + 1);
	myLineRenderers [0].SetPosition (pathPosition, thePlayer.transform.position);
	for (int i = pathPosition - 1; i > -1; i--) {
		myLineRenderers [0].SetPosition (i, path [i]);
	}
	myLineRenderers [1].SetPosition (0, thePlayer.transform.position);
	int j = 0;
	for (int i = pathPosition; i > 0; i--) {
		myLineRenderers [1].SetPosition (i, path [j]);
		j++;
	}
}

public void Deactivate ()
{
	isActive = false;
	myLineRenderers [0].enabled = false;
	myLineRenderers [1].enabled = false;
}

private void Activate ()
{
	isActive = true;
	myLineRenderers [0].enabled = true;
	myLineRenderers [1].enabled = true;
}
}
