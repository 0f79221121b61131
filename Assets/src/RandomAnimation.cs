using UnityEngine;

/// <summary>
/// NPC animation: Talkani sets one of the talk triggers, picked at random, on the Animator.
/// </summary>
public class RandomAnimation : MonoBehaviour
{
    public string[] talkanis;
    private Animator myanimator;

    void Start()
    {
        myanimator = GetComponent<Animator>();
    }

    public void Talkani()
    {
        myanimator.SetTrigger(talkanis[Random.Range(0, talkanis.Length)]);
    }
}
