/*
 * Lists the VR headset and platform kinds the game can target.
 */
using UnityEngine;
public enum DeviceType
{
    Oculus,
    AntVr,
    ThreeGlasses,
    DpVr,
    Idealens,
    PicoVR,
    DayDream,
    GVR
}
