/*
 * Moves to the next scene 47 seconds after Start.
 */
using UnityEngine;

public class HaiDiChenChuan : MonoBehaviour
{
	private float timeout = 47.0f;

    void Start()
    {
        Invoke("ChangeScene", timeout);
    }

    void ChangeScene()
    {
        GameSceneManager.GetInstance().GoToNextScene();
    }
}
