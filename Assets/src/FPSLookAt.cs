using UnityEngine;

public class FPSLookAt : MonoBehaviour {
	public Transform _Target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns to face _Target every frame.
		transform.LookAt(_Target);
	}
}
