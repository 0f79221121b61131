using UnityEngine;
/// <summary>
///  kl6多博传路上 脚本初始化功能
/// </summary>
public class DuobochuanlushangInit : MonoBehaviour {
    public Transform target;
    // Use this for initialization
    void Start () {
        // Points the arrow on the player's ship at this scene's target.
        StateManager.instance.myship.GetComponent<PlayerBattle_ship>().jiantou.GetComponent<TaskInstructions>().tasktarget = target;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
