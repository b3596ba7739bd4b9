/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using Prime31;

public class TestAchievementsControl : MonoBehaviour {
	
			
}
