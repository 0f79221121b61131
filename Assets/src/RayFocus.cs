using UnityEngine;

/// <summary>
/// Something the gaze ray can pick: an equipment item or a seaman. equitthis marks the item that
/// is fitted; RayScale enlarges the object while it is being picked.
/// </summary>
public class RayFocus : MonoBehaviour
{
    public FocusType mytype;
    public int equitid;
    public int seamanid;
    public GameObject equitthis;

    private Vector3 initscale;

    void Awake()
    {
        initscale = transform.localScale;
    }

    public void RayScale()
    {
        transform.localScale = initscale * 1.2f;
    }

    public void RayScaleStop()
    {
        transform.localScale = initscale;
    }
}
