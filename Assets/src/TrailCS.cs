using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class TrailCS : MonoBehaviour {
	public float speed;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
			// Each frame, pushes every plume on this object along the horizontal forward, e.g.
			// speed 2 facing +X gives force (2,0,0).
			foreach (SmokePlume sm in GetComponents<SmokePlume>())
			{
				sm.ConstantForce = new Vector3(transform.forward.x*speed, 0, transform.forward.z*speed) ;
			}
		}
}
