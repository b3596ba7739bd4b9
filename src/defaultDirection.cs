using UnityEngine;

[AddComponentMenu("WayPoints/WayPointGroup")]
public enum defaultDirection{
	UP = 1,
	DOWN = -1
	}
