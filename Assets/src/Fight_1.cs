/*
 * When the player enters this trigger, every listed enemy that is not Neutral switches to pursuit
 * movement and starts attacking. Each listed enemy must carry EnemyBattle_ship and EnemyShipMove.
 */
using UnityEngine;

public class Fight_1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(null != StateManager.instance)
        {

        }

	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player"){
			if(EnemyManager.instance!=null && EnemyManager.instance.Enemystra.Count>0){
				foreach(Transform target in EnemyManager.instance.Enemystra){
					if(target.GetComponent<EnemyBattle_ship>().enemyshiptype != EnemyShipType.Neutral){
						target.GetComponent<EnemyShipMove>().movetype = EnemyMoveType.Pursuit_Atan;
						target.GetComponent<EnemyBattle_ship>().isAttack = true;
					}
				}
			}
			// Disabling the collider makes the trigger act only once.
			GetComponent<Collider>().enabled = false;
		}
	}
}
