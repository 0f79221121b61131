using UnityEngine;

public class haidichenchuaTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void OnTriggerEnter(Collider col)
    {
        // Matches the object's name, so a renamed boss will not advance the scene.
        if (col.name == "Youling_Boss")
        {
            GameSceneManager.GetInstance().GoToNextScene();
        }
    }
}
