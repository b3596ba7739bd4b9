/*
 * FORWARD is +1 and BACK is -1, so a default-initialised field holds 0, which matches neither
 * member.
 */
using UnityEngine;

public enum WaypointDirection
{
	FORWARD = 1,
	BACK = -1
}
