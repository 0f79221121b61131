/*
 * A singleton screen fade that animates the alpha of its renderer's black "_Color". It fades in
 * from Awake onward, and Update applies the current state only while onlyone is true.
 */
using UnityEngine;

/// <summary>
/// black and write set a fixed opaque or clear color. fadein and fadeout animate between the two.
/// </summary>
public enum FadeState
{

    black,
    write,
    fadein,
    fadeout
}

public class FadeInOut : MonoBehaviour
{
    public static FadeInOut instance;
    private Material mymat;
    public float fadetime;
    public FadeState fadestate;
    private float t;
    private bool onlyone = false;
    // Use this for initialization
    void Awake()
    {
        instance = this;
        // Renderer.material gives this renderer its own material instance, so fading does not
        // change other users of the asset.
        mymat = transform.GetComponent<Renderer>().material;
        FadeIn();
    }

    // Update is called once per frame
    void Update()
    {
        if (onlyone)
        {
            switch (fadestate)
            {
                case FadeState.black:
                    mymat.SetColor("_Color", new Color(0, 0, 0, 1));
                    if (mymat.color.a == 1)
                    {
                        onlyone = false;
                    }
                    break;
                case FadeState.write:
                    mymat.SetColor("_Color", new Color(0, 0, 0, 0));
                    if (mymat.color.a == 0)
                    {
                        onlyone = false;
                    }
                    break;
                case FadeState.fadein:
                    // Example: 0.25 s after FadeIn the alpha is 0.5. Lerp clamps its factor, so at
                    // 0.5 s the alpha is exactly 0 and the equality check ends the updates.
                    mymat.SetColor("_Color", Color.Lerp(new Color(0, 0, 0, 1), new Color(0, 0, 0, 0), (Time.time - t) / 0.5f));
                    if (mymat.color.a == 0)
                    {
                        onlyone = false;
                    }
                    break;
                case FadeState.fadeout:
                    mymat.SetColor("_Color", Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), (Time.time - t) / 0.5f));
                    if (mymat.color.a == 1)
                    {
                        onlyone = false;
                    }
                    break;
            }
        }
    }

    public void FadeIn()
    {
        fadestate = FadeState.fadein;
        t = Time.time;
        onlyone = true;
    }

    public void FadeOut()
    {
        fadestate = FadeState.fadeout;
        t = Time.time;
        onlyone = true;
    }

    public void FadeOutIn()
    {
        FadeOut();
        // The fade-out always takes 0.5 s, and FadeIn starts fadetime + 1 seconds after it. With
        // fadetime 1, the screen stays fully black for 1.5 s.
        Invoke("FadeIn", fadetime + 1);
    }
}
