using UnityEngine;

/// <summary>
/// Sits on an animated object to receive its animation events; eTest is set for the anim event
/// test.
/// </summary>
public class WiAniEventProxy : MonoBehaviour
{
    public enum T_ANI_EVT_TEST
    {
        TEST
    }

    public T_ANI_EVT_TEST eTest;
}
