/*
 * Moves to the next scene 42 seconds after Start. Fadeout fades through each of the FadeInOutUI
 * and FadeInOut singletons that exists.
 */
using UnityEngine;

public class GoHaiTan : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Invoke("GoHaitan", 42);
    }
    void GoHaitan()
    {
        GameSceneManager.GetInstance().GoToNextScene();
    }
    void Fadeout()
    {
        if (null != FadeInOutUI.instance)
        {
            FadeInOutUI.instance.FadeOut();
        }
        if (null != FadeInOut.instance)
        {
            FadeInOut.instance.FadeOut();
        }
    }
}
