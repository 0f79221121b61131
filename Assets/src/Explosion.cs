/*
 * Awake gathers the direct children of explosionparent. Boo enables each child's BoxCollider,
 * turns on its gravity and pushes it away from the parent's position with force Force within
 * Radius and an upward modifier of 3. Children without a Rigidbody are skipped.
 */
using System.Collections.Generic;
using UnityEngine;


public class Explosion : MonoBehaviour
{
	public int Force;
	public float Radius;
	public Transform explosionparent;
	public List<Transform> colliders = new List<Transform>();   
	// Use this for initialization
	void Awake ()
    {
		foreach(Transform t in explosionparent){
			colliders.Add(t);
		}
	}
	
	public void Boo ()
    {
		foreach(Transform t in colliders){
			if(t.GetComponent<Rigidbody>()){
				t.GetComponent<BoxCollider>().enabled = true;
				t.GetComponent<Rigidbody>().AddExplosionForce(Force,explosionparent.transform.position,Radius,3);
				t.GetComponent<Rigidbody>().useGravity = true;
			}

		}
	}
}
