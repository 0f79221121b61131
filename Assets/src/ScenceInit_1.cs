/*
 * Scripts a chase scene. jack moves on its own toward baihuzi, with a trail and the task arrow on
 * baihuzi, and the player takes control after 10 seconds. When jack comes within 20 units, Taotuo
 * runs once: enemies switch to chasing, control is removed, and a chain of Invoke calls switches
 * jack to following, fades out and loads the town scene.
 */
using UnityEngine;

public class ScenceInit_1 : MonoBehaviour
{
    public Transform jack;
    public Transform baihuzi;
   
    bool istaotuo;
    void Start()
    {
        CarmeraFollow.instance.change =true;
        TaskInstructions.instance.tasktarget=baihuzi;
        Invoke("Gojin",10f);
        jack.GetComponent<PlayerShipMove>().playermovetype = PlayerMoveType.ForwardMove;
        jack.GetComponent<PlayerBattle_ship>().Trail.gameObject.SetActive(true);
        jack.GetComponent<PlayerShipMove>().targetpos = baihuzi.position;
        jack.GetComponent<PlayerShipMove>().Velocity =1;

    }

    void Update()
    {

        if (!istaotuo)
        {
            // istaotuo latches, so the escape sequence starts only once even while jack stays in
            // range.
            if (Vector3.Distance(jack.position, baihuzi.position) < 20f)       
            {
                print("已逃脱。。。。。"); 
                Taotuo();
                istaotuo = true;
            }
            
        }
        else 
        {
                // After the escape, jack is steered each frame toward a point 10 units back on x
                // and z from baihuzi and faces the same way as baihuzi.
                jack.GetComponent<PlayerShipMove>().targetpos = baihuzi.position - new Vector3(10f, 0f, 10f);
                jack.rotation = baihuzi.rotation;
        
        }

    }
    /// <summary>
    /// 角色移动
    /// </summary>
    void Gojin()
    {
        CarmeraFollow.instance.change = false;
        jack.GetComponent<PlayerShipMove>().playermovetype = PlayerMoveType.Contorl;

    }
    void Goyuan() 
    {
        CarmeraFollow.instance.change =true;
        jack.GetComponent<PlayerShipMove>().playermovetype = PlayerMoveType.Follow;
    }
    /// <summary>
    /// 逃跑开始
    /// </summary>
    void Taotuo() 
    {
        FadeInOut.instance.FadeOutIn();
        foreach (Transform item in EnemyManager.instance.Enemystra)
        {
            item.GetComponent<EnemyShipMove>().movetype = EnemyMoveType.MoveTarget;
        
        }
        StateManager.instance.isControl = false;
        // Measured from the escape: follow mode at 1.8 s, fade out at 10 s, scene load at 12 s.
        Invoke("Goyuan",1.8f);
        Invoke("Fadeout",10f);
    }

    void Fadeout()
    {
        FadeInOut.instance.FadeOut();
        Invoke("NextApplictation",2.0f);
    }
    void NextApplictation()
    {
        GL.Clear(false, true, Color.black);
        Application.LoadLevel("Landmap_Town_Public_02_line");
    }

}
