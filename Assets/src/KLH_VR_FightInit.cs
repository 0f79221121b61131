/*
 * On start, shows the battle objective text on the player's ship for 6 seconds.
 */
using UnityEngine;

public class KLH_VR_FightInit : MonoBehaviour {
	// Use this for initialization
	void Start () {
		string s = "Sink the traitors ahead,\r\ntake our treasures back!";

		StateManager.instance.myship.GetComponent<PlayerBattle_ship>().ShowTaskDes(s, 6f);
	}
}
