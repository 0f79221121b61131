using UnityEngine;

/// <summary>
/// Has no behaviour beyond being attachable.
/// </summary>
public class FPSPatrol : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
