/*
 * On wake, creates the scene, audio and state managers from Resources prefabs when no object named
 * SceneManager exists yet.
 */
using UnityEngine;
using DG.Tweening;

public class FadeInRoom : MonoBehaviour
{
    private void Awake()
    {
        // The SceneManager name marks all three, and renaming each clone drops the "(Clone)"
        // suffix so this lookup matches later.
        if (!GameObject.Find("SceneManager"))
        {
            GameObject newObj = (GameObject)Instantiate(Resources.Load("Manager/SceneManager"));
            newObj.name = "SceneManager";

            newObj = (GameObject)Instantiate(Resources.Load("Manager/AuidoManager"));
            newObj.name = "AuidoManager";

            newObj = (GameObject)Instantiate(Resources.Load("Manager/StateManager"));
            newObj.name = "StateManager";
        }
    }
}
