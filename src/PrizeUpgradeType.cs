/*
 * Six prize upgrade kinds, implicitly numbered 0 to 5 in declaration order.
 */
using UnityEngine;
public enum PrizeUpgradeType
{
    BOUNCE,
    FREEZE,
    RETURNS,
    SCRAMBLER,
    MINES,
    BULLETS
}
