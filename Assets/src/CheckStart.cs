/*
 * Injured starts the defence task through CheckManager, then destroys this object so it fires
 * once.
 */
using UnityEngine;

public class CheckStart : MonoBehaviour {

    public CheckStart()
    {
    }
	void Start () {
	
	}
    //开始抵抗任务；删除自身
    public void Injured()
    {
        CheckManager.GetInstance().SetCheckState(CheckState.START);
        Destroy(gameObject);
    }

	void Update () {
	
	}
}
