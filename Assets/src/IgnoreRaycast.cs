using UnityEngine;
using UnityEngine.UI;
/// <summary>
///     绑定指定的脚本，用于忽略是否点击到UI
/// </summary>
public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{

    /// <param name="sp">点击的位置.</param>
    /// <param name="eventCamera">Event camera.</param>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        //返回假 代表射线检测不到该UI
        return false;
    }
}
