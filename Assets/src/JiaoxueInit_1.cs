/*
 * Runs a three-step tutorial. The player ship is held in place through two staged fights, then
 * control, the final stage, the enemy ship and the direction arrow are switched on. Start caches
 * the stage objects by scene path before hiding the later stages, because GameObject.Find only
 * returns active objects. step is the shared state that ends each phase. GoToNextScene leaves the
 * scene and grants the tutorial equipment.
 */
using UnityEngine;

public class JiaoxueInit_1 : MonoBehaviour
{
    public int step = 1;//引导关步骤
    public Transform myship;
    Transform step1;
    Transform step2;
    Transform guai11;
    Transform guai12;
    Transform guai13;
    Transform guai21;
    Transform guai22;
    Transform guai23;
    Transform step3;
    public GameObject enemyship;
    public GameObject stoneright;
    public GameObject stoneleft;

    void Start()
    {
        step = 1;
        myship = GameObject.Find("Ship_1_Player").transform;
        myship.GetComponent<PlayerShipMove>().playermovetype = PlayerMoveType.Stay;
        step1 = GameObject.Find("step1").transform;
        step2 = GameObject.Find("step2").transform;
        step3 = GameObject.Find("step3").transform;
        // These overwrite any inspector value. Once a stone is destroyed it compares equal to
        // null, which is what the checks look for.
        stoneright = GameObject.Find("step1/Guai3/Jiaoshi_Stone_03 (1)");
        stoneleft = GameObject.Find("step2/Guai3/Jiaoshi_Stone_03 (1)");
        guai11 = GameObject.Find("step1/Guai1").transform;
        guai12 = GameObject.Find("step1/Guai2").transform;
        guai13 = GameObject.Find("step1/Guai3").transform;
        guai21 = GameObject.Find("step2/Guai1").transform;
        guai22 = GameObject.Find("step2/Guai2").transform;
        guai23 = GameObject.Find("step2/Guai3").transform;
        guai12.gameObject.SetActive(false);
        guai22.gameObject.SetActive(false);
        step2.gameObject.SetActive(false);
        step3.gameObject.SetActive(false);
        if (TaskInstructions.instance!=null)
        { 
            TaskInstructions.instance.tasktarget = enemyship.transform;
        }
        myship.GetComponent<PlayerBattle_ship>().jiantou.gameObject.SetActive(false);


    }
    void Update()
    {
        switch (step)
        {
            case 1:
                // A new delayed check is queued on every frame, so at 60 fps about 30 checks are
                // pending at once. Checks already queued still run after step changes.
                Invoke("CheckGuai1", 0.5f);
                break;
            case 2:
                Invoke("CheckGuai2", 0.5f);
                break;
            case 3:

                break;
        }
    }
    /// <summary>
    /// 检测第一场战斗 
    /// </summary>
    void CheckGuai1()
    {
        // Destroying the stone swaps the first enemy group for the second.
        if (stoneright == null) //右边石头
        {
            guai11.gameObject.SetActive(false);
            guai12.gameObject.SetActive(true);
        }
        // The stage ends once the third group has no children left.
        if (guai13.childCount == 0)
        {
            step = 2;
            step1.gameObject.SetActive(false);
            step2.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// 检测第二场战斗 
    /// </summary>
    void CheckGuai2()
    {
        if (stoneleft== null) //左边石头
        {
            guai21.gameObject.SetActive(false);
            guai22.gameObject.SetActive(true);
        }
        // Checks queued before the step changed still run; only the first sets up step 3.
        if (step == 2 && guai23.childCount == 0)
        {
            step = 3;
            step2.gameObject.SetActive(false);
            myship.GetComponent<PlayerShipMove>().playermovetype =PlayerMoveType.Contorl;
            step3.gameObject.SetActive(true);
            step3.transform.FindChild("EquitPrize/Hero_DaiDai/TiShi").GetComponent<TiShiManagerBase>().InitAnimation();
            enemyship.gameObject.SetActive(true);
            myship.GetComponent<PlayerBattle_ship>().jiantou.gameObject.SetActive(true);
        }

    }
    void Step3()
    {

    }
    public void GoToNextScene()
    {
        GameSceneManager.GetInstance().GoToNextScene();
        // Scene change is requested before the tutorial equipment is granted.
        StateManager.instance.GetEquit_Jiaoxue();
    }

}
