/*
 * When a Player-tagged object collides with this one, shows it an off-route message through
 * ShowTaskDes on its PlayerBattle_ship component.
 */
using UnityEngine;

public class ColliderEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<PlayerBattle_ship>().ShowTaskDes("You've deviated from the route.!!!", 5);
        }
    }
}
