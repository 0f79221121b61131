using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The FPS screen overlay; SetInOut(false) fades its Image out to opaque, SetInOut(true) back in to clear.
/// </summary>
public class FPSUIManage : MonoBehaviour
{
    private static FPSUIManage _this;
    private Image _image;

    void Awake()
    {
        _this = this;
        _image = GetComponent<Image>();
    }

    public static FPSUIManage GetInstance()
    {
        return _this;
    }

    public void SetInOut(bool isIn)
    {
        // One second, so the screen is dark before FPSPlayer reloads the scene 2 s after asking for the fade.
        _image.DOFade(isIn ? 0 : 1, 1f);
    }
}
