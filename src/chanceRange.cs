/*
 * Each member's int value is its percentage, running from 0 to 100 in steps of 25.
 */
using UnityEngine;

public enum chanceRange{
	ZERO = 0,
	TWENTYFIVE = 25,
	FIFTY = 50,
	SEVENTYFIVE =75,
	ONEHUNDRED = 100
	}
