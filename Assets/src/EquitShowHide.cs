/*
 * Drives the material's "_DisValue" float from the timer t. Hiding raises t by elapsed time until
 * it reaches 1 and then destroys this object. Showing lowers t to 0. The G and H keys start from
 * the current t, while ShowthisItem and HidethisItem first reset t to 1 or 0.
 */
using UnityEngine;

public class EquitShowHide : MonoBehaviour
{
    public Material mymaterial;

    private float t = 0;
    private bool isshow = false;
    private bool ishide = false;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            isshow = true;
            ishide = false;
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            ishide = true;
            isshow = false;
        }
        // Example: if H is pressed while t is 0.6, the hide runs for 0.4 s. If t is already 1 or
        // more, the object is destroyed this frame.
        if (ishide)
        {
            t += Time.deltaTime;
            mymaterial.SetFloat("_DisValue", t);
            if (t >= 1.0f)
            {
                ishide = false;
                Destroy(gameObject);
            }
        }

        if (isshow)
        {
            t -= Time.deltaTime;
            mymaterial.SetFloat("_DisValue", t);
            if (t <= 0.0f)
            {
                isshow = false;
            }
        }
    }
    public void ShowthisItem()
    {
        t = 1;
        isshow = true;
        ishide = false;
    }
    public void HidethisItem()
    {
        t = 0;
        ishide = true;
        isshow = false;
    }
    /// <summary>
    /// Sets the value directly without changing the flags, so an animation that is still running
    /// overwrites it on the next frame.
    /// </summary>
    public void ShowthisItemComplate()
    {
        mymaterial.SetFloat("_DisValue", 0);
    }
}
