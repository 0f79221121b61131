/*
 * When the player enters the trigger, turns this object to a random integer yaw from 1 to 349
 * degrees and fires the "isflys" animation trigger.
 */
using UnityEngine;

public class Flyfish : MonoBehaviour
{
    public Animator fishani;

    private int rot;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            rot = Random.Range(1, 350);
			transform.eulerAngles = new Vector3(0, rot, 0);
            fishani.SetTrigger("isflys");
        }
    }
}
