using UnityEngine;
/// <summary>
///  换装 脚本初始化功能
/// </summary>
public class HuanzhuangJXInit : MonoBehaviour {
	// Use this for initialization
	void Awake () {
        //换装
        StateManager.instance.GetEquit_GaiZhuangJX();
	}
}
