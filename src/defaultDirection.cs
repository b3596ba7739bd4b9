/*
 * UP is +1 and DOWN is -1, so a default-initialised field holds 0, which matches neither member.
 */
using UnityEngine;

public enum defaultDirection{
	UP = 1,
	DOWN = -1
	}
