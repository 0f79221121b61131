/*
 * Declares the enum BombBoxType with two values, nomall and active.
 */
using UnityEngine;

public enum BombBoxType { nomall, active, };
