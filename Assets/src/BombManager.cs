using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of the bomb transforms, filled from this object's direct children when Start runs.
/// </summary>
public class BombManager : MonoBehaviour {
	public static BombManager instance;
	public List<Transform> bombs;
	
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	void Start () {
		// Only direct children are enumerated; grandchildren are not added, and the list is
		// appended to, never cleared.
		foreach(Transform t in transform){
			bombs.Add(t);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
