using UnityEngine;

public class MiniMapFollow : MonoBehaviour {
	public Transform myShip;

	// Use this for initialization
	void Start () {
		if(myShip == null){
			Debug.LogError("myship is null!!");
			return;
		}

        // Rotation is copied once; afterwards only the position follows the ship, at the map's own
        // height.
        ReSetRotation();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = myShip.position;
		pos.y =  transform.position.y;

		transform.position = pos;
	}

    void ReSetRotation()
    {
        Vector3 euler = myShip.eulerAngles;
        transform.eulerAngles = euler;
    }
}
