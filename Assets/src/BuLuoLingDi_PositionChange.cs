/*
 * Moves the assigned Player transform to PosTran's position whenever an object tagged "Player"
 * enters this trigger.
 */
using UnityEngine;

public class BuLuoLingDi_PositionChange : MonoBehaviour
{
    public Transform PosTran;
    public Transform Player;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Player.transform.position = PosTran.position;
        }
    }
}
