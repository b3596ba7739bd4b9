/*
 * Three right-click input styles, implicitly valued 0, 1 and 2; Button is the default.
 */
using UnityEngine;
public enum RightClickStyle
{
	Button,
	DoubleTap, 
	TwinStick,
}
