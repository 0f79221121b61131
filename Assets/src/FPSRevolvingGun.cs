using UnityEngine;

/// <summary>
/// Holds a target reference but does nothing with it.
/// </summary>
public class FPSRevolvingGun : MonoBehaviour {
	public Transform _Target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
