/*
 * Phases of the ghost head's movement and repeated attack cycle.
 */
using UnityEngine;

public enum GhostHeadMoverState {
    START,
    MOVER,
    STARTMOVER,
    REPLACE,
    ATTACK,
    ATTACK_ETC,
    ATTACKSTATR,
    ATTACKINTERVAL,
    ENDOFATTACK
}
