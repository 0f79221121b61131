/*
 * Advances to the next scene through GameSceneManager DelayTime seconds after Start.
 */
using UnityEngine;

public class ChangeSceneByTime : MonoBehaviour
{
    public float DelayTime;
	void Start ()
    {
        Invoke("ChangeScene", DelayTime);
	}

    void ChangeScene()
    {
        GameSceneManager.GetInstance().GoToNextScene();
    }
}
