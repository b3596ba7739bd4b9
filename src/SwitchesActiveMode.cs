/*
 * Three switch modes; a field left unset holds Chargers, value 0.
 */
using UnityEngine;
public enum SwitchesActiveMode
{
	Chargers,
	Switches,
	Exit,
}
