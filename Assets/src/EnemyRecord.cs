/*
 * Holds one wave's ID, attack interval, state (KILLING at creation) and the enemies in it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyRecord
{
    public int WaveID;
    public float AttackInterval;
    public EnemyWaveState EnemyWaveState = global::EnemyWaveState.KILLING;
    public List<EnemyBase> EnemyList = new List<EnemyBase>();
}
