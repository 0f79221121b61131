/*
 * Player-mode phases (start, peace, war, death) and whether play is on foot or boarding.
 */
using UnityEngine;

public enum FPSState {
    START,
    PEACE,
    WAR,
    DEATH
}

public enum FPSStateType {
    FPS,
    BOARDING
}
