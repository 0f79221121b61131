/*
 * Enemy ship attitudes, from peaceful through neutral to attacking or waiting.
 */
using UnityEngine;

public enum EnemyShipType
{
    Peace,
    Neutral,
    Attack,
    AttackWait
}
