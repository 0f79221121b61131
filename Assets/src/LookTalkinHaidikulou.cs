/*
 * Adds a kulouTalked.HasTalk call after the base click handling.
 */
using UnityEngine;

public class LookTalkinHaidikulou : LookTalkingNormal {

	public override void OnRayClick(){
		base.OnRayClick ();

		GetComponent<kulouTalked>().HasTalk();
	}
}
