using UnityEngine;

/// <summary>
/// The FPS screen overlay; SetInOut(false) fades the screen out, SetInOut(true) back in.
/// </summary>
public class FPSUIManage : MonoBehaviour
{
    private static FPSUIManage _this;
    public bool _In = true;

    void Awake()
    {
        _this = this;
    }

    public static FPSUIManage GetInstance()
    {
        return _this;
    }

    public void SetInOut(bool isIn)
    {
        _In = isIn;
    }
}
