/*
 * Finish moves to the next scene. It is private, so only name-based calls such as Unity messages
 * reach it.
 */
using UnityEngine;

public class HaiguaiSwallow : MonoBehaviour
{
    private Animator anim;


    void Finish()
    {
        GameSceneManager.GetInstance().GoToNextScene();
    }

    void Update()
    {
    }
}
