/*
 * Tracks the ship-defence task through one shared instance. START makes every listed ship fire.
 * Each DeleteShip removes a ship and checks 0.1 s later whether any remain; once the list is empty
 * the state becomes END, which loads the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so GetInstance returns null before then, and the last object to awake
    /// afterward.
    /// </summary>
    private static CheckManager _this;
    public CheckState _CheckState;//设置一个状态
    public List<FPSWarShip> _FPSWarShipList = new List<FPSWarShip>();//将用到的所有船只（ 只会记录敌人的船 ）

	void Awake () {
        _this = this;
	}
    //单例，随便取值用
    public static CheckManager GetInstance()
    {
        return _this;
    }
	void Start () {
	
	}
    //设置船的状态
    public void SetCheckState(CheckState state)
    {
        _CheckState = state;

        switch (state)
        {
            case CheckState.WAIT_FOR://准备
                break;

            case CheckState.START://开始抵挡敌人任务
                for (int i = 0; i !=_FPSWarShipList.Count; i++)//遍历所有会被抵挡的船
                {
                    _FPSWarShipList[i].Fire();//发炮
                }
                break;

            case CheckState.END://结束，进入下一场景
                GameSceneManager.GetInstance().GoToNextScene();
                break;
        }
    }

    //删除受伤的船，从List里面删除所受伤的船
    public void DeleteShip(FPSWarShip ship)
    {
        _FPSWarShipList.Remove(ship);
        Invoke("DeleteShipCallBack", 0.1f);//统计受伤的船与设置场景换到下一场景
    }

    public void DeleteShipCallBack()
    {
        // The END check makes the scene change happen once, even when several callbacks are
        // pending.
        if (_FPSWarShipList.Count <= 0 && _CheckState != CheckState.END)//当受伤船的个数为0时，则
        {
            SetCheckState(CheckState.END);//设置场景换到下一场景
        }
    }


	void Update () {
	
	}
}
