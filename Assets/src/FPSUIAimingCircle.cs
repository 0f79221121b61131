using UnityEngine;

/// <summary>
/// Aiming circle shown on a boss weak point (FPSKeyJoint._UINode).
/// </summary>
public class FPSUIAimingCircle : MonoBehaviour
{
}
