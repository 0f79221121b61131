using UnityEngine;

/// <summary>
/// Unity stores enum fields as integers, so reordering remaps saved values.
/// </summary>
[System.Serializable]
public enum EnemyState {
    WAYFINDING,
    BATTLE,
    DEATH,
}
