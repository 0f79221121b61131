/*
 * Declares three attack kinds as an enum: normal, high and sector.
 */
using UnityEngine;

public enum AttackType{
    ATTACK_NORMAL,
    ATTACK_HIGH,
    ATTACK_SECTOR,
};
