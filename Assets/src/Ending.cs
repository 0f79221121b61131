/*
 * Moves to the next scene DelayTime seconds after Start, which is fifteen seconds by default.
 */
using UnityEngine;

public class Ending : MonoBehaviour
{
    public float DelayTime = 15;
	// Use this for initialization
	void Start ()
    {
        Invoke("ReStart", DelayTime);
	}

    void ReStart()
    {
        GameSceneManager.GetInstance().GoToNextScene();
    }
}
