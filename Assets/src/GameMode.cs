/*
 * Overall game modes and states; path animation types start at 1.
 */
using UnityEngine;
public enum GameMode {
    Gaming,
    Menu,
    Death,
    Teach,
}

public enum GameState { Peace, War, Task, NORMAL }

/// <summary>
/// EnemyAI使用
/// </summary>
public enum PathAnimationType
{
    RUN = 1,
    JUMP=2,
    WALK=3
}
