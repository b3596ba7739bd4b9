using UnityEngine;

/// <summary>
/// Placed at the entrance of a level, indicates the player's start position
/// and the camera start position
/// </summary>
public class EnterDummy : MonoBehaviour 
{
}
