using UnityEngine;

/// <summary>
/// Ordered from farthest to nearest, 0 to 2; reordering changes any comparison or stored value.
/// </summary>
public enum AttackRangeType
{
    OUT_RADAR,    // 不在雷达范围内
    BETWEEN_ATTACK_RADAR,   // 雷达外，攻击内
    IN_ATTACK  // 攻击范围内
};
