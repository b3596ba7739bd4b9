/*
 * Player variant that runs the base Initialize when it wakes.
 */
using UnityEngine;

public class PlayerRevenge : Player
{
	private void Awake()
	{
		Initialize();
	}
}
