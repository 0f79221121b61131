using UnityEngine;

/// <summary>
/// The whale-stage player; coins fly to _GoldPos.
/// </summary>
public class FPSWhalePlayer : MonoBehaviour
{
    private static FPSWhalePlayer _this;
    public Transform _GoldPos;

    void Awake()
    {
        _this = this;
    }

    public static FPSWhalePlayer GetInstance()
    {
        return _this;
    }
}
