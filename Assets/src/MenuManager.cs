using UnityEngine;

public class MenuManager : MonoBehaviour {
    public static MenuManager instance;

	// Use this for initialization
	void Start () {
        // Set in Start, so other scripts' Awake must not read it.
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {

	
	}
}
