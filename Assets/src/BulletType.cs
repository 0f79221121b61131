/*
 * Lists thirteen bullet types, numbered implicitly from zero, so reordering changes their values.
 */
using UnityEngine;

public enum BulletType {
    CXP_Left,
    CXP_Right,
    CXP_Left_Empty,
    CXP_Right_Empty,
    CSP,
    HYT,
    LD,
    LD_left_Empty,
    LD_right_Empty,
    PJP_Right,
    PJP_Left,
    Turret,
    Empty,
};
