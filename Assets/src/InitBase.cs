/*
 * Base scene initializer that reads the current scene's SceneIdData in Awake and applies it.
 * Reward IDs become PlayerPrefs flags, and the player gets control when GameState is 1. In Start,
 * the listed equipment is applied to the player ship and the task arrow is aimed at target. Every
 * virtual step reads sd, so Awake must have run first. All three return early once level_all_pass
 * is 1.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary> 初始化基类 
/// 脚本是否能控制，装备，奖励，下一场景
/// 
/// </summary>
public class InitBase : MonoBehaviour
{
    private SceneIdData sd;
    public Transform target;
    public void Awake()
    {
        //获取当前场景
        sd = GameSceneManager.GetInstance().GetSceneIdData(-1);
        //场景奖励
        ScencReward();
        if (sd.GameState == 1)
        {
            StateManager.instance.isControl = true;
        }
    }



    public void Start()
    {
        //场景初始化
        ScencStart();
        if (TaskInstructions.instance != null && target != null)
        {
            TaskInstructions.instance.tasktarget = target;
        }

    }
    /// <summary>
    /// 场景奖励
    /// </summary>
    public virtual void ScencReward()
    {
        if (PlayerPrefs.GetInt("level_all_pass", 0) == 1)
        {
            return;
        }
        if (sd.ScencReward != "0")
        {
            // "0" means no reward. Otherwise the IDs are separated by semicolons, so "12;15" sets
            // the keys "12have" and "15have" to 1.
            string[] rewards = sd.ScencReward.Split(';');
            for (int i = 0; i < rewards.Length; i++)
            {
                PlayerPrefs.SetInt(rewards[i] + "have", 1);
            }
        }
    }
    /// <summary>
    /// 场景初始化
    /// </summary>
    public virtual void ScencStart()
    {
        if (PlayerPrefs.GetInt("level_all_pass", 0) == 1)
        {
            return;
        }
        if (sd.ScencEquit != "0")
        {
            string[] cscencEquip = sd.ScencEquit.Split(';');
            for (int i = 0; i < cscencEquip.Length; i++)
            {
                // Each ID must parse as an integer, or int.Parse throws and the remaining IDs are
                // skipped. Ship attributes are refreshed after every item.
                StateManager.instance.ChangeEquitFunction(int.Parse(cscencEquip[i]));
                PlayerPrefs.SetInt(cscencEquip[i] + "have", 1);
                //换装
                StateManager.instance.myship.GetComponent<PlayerBattle_ship>().RefleshAttribute();
            }
        }
    }
    /// <summary>
    /// 下一场景
    /// </summary>

    public virtual void GotoNextScenc()
    {
        if (PlayerPrefs.GetInt("level_all_pass", 0) == 1)
        {
            return;
        }
        //场景奖励
        if (sd.ScencReward != "0")
        {
            // Repeats the flagging done by ScencReward, so calling both rewrites the same keys
            // with the same value.
            string[] rewards = sd.ScencReward.Split(';');
            for (int i = 0; i < rewards.Length; i++)
            {
                PlayerPrefs.SetInt(rewards[i] + "have", 1);
            }
        }
    }
}
