/*
 * Three token spawn timings; INSTANT is value 0 and the default.
 */
using UnityEngine;
public enum TokenSpawnType
{
    INSTANT,
    AFTERCASCADE,
    AFTERCOLLECTED
}
