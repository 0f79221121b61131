/*
 * Holds a static instance, set in Awake, with a public string-keyed dictionary of GameObject
 * queues and a public GameObject list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BulletPool : MonoBehaviour 
{
	public static BulletPool instance ;
	public Dictionary<String , Queue<GameObject>> pool = new Dictionary<String ,  Queue<GameObject>> ();
	public List<GameObject> WarterEffect_Pool = new List<GameObject> ();

	void Awake()
	{
		instance = this;
	}


}
