/*
 * Resource folder and aiming-circle name; PATH's trailing slash lets them join as
 * "UI/FPS/FPSUIAimingCircle".
 */
using UnityEngine;

public struct FPSUIPath {
    public const string PATH = "UI/FPS/";
    public const string AIMINGCIRCLE = "FPSUIAimingCircle";
}
