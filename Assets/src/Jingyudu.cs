/*
 * Start overwrites any timeout set in the inspector, so the scene always changes after 37 seconds
 * through GameSceneManager. FadeOut fades whichever fade singletons exist.
 */
using UnityEngine;

public class Jingyudu : MonoBehaviour {
    public float timeout;

    private Animation ani;
    // Use this for initialization
    void Start() {
        timeout = 35;
        Invoke("ChangeScene", timeout + 2);
    }

    void ChangeScene() {
        GameSceneManager.GetInstance().GoToNextScene();
    }


    void FadeOut() {
        if (null != FadeInOutUI.instance) {
            FadeInOutUI.instance.FadeOut();
        }
        if (null != FadeInOut.instance) {
            FadeInOut.instance.FadeOut();
        }
    }
}
