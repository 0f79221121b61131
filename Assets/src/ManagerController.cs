/*
 * Spawns the three manager prefabs assigned in the Inspector at start and parents the clones under
 * this object.
 */
using UnityEngine;

public class ManagerController : MonoBehaviour
{
    public GameObject SceneManager;
    public GameObject AuidoManager;
    public GameObject StateManager;

    GameObject sceneManager;
    GameObject audioManager;
    GameObject stateManager;

    // Use this for initialization
    void Start()
    {
        // Any existing child counts as the managers already being present, so spawning happens
        // only on a childless object.
        if (gameObject.transform.childCount == 0)
        {
            sceneManager = Instantiate(SceneManager);
            sceneManager.transform.parent = gameObject.transform;
            audioManager = Instantiate(AuidoManager);
            audioManager.transform.parent = gameObject.transform;
            stateManager = Instantiate(StateManager);
            stateManager.transform.parent = gameObject.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
