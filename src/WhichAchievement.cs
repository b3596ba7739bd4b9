/*
 * Eight achievement identifiers, implicitly numbered 0 to 7 in declaration order.
 */
using UnityEngine;

public enum WhichAchievement
{
	Hedge,
	Medieval,
	Urban,
	Tech,
	ParTime,
	Frenzy,
	Prizes,
	Upgrades,	
}
