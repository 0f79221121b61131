/*
 * Makes enemies start chasing once jack is more than zhuijijuli from StartPos. Also steps through
 * a movement tutorial whose progress is stored in the PlayerPrefs key teachingmove. Values below 4
 * show the tutorial animator at step 1, and a value of 1 moves it to step 2. A value of 2 hides
 * the animator, opens the talk object, and schedules the arrow at 5 s and closing at 7 s; closing
 * records 4, so later visits skip the tutorial.
 */
using UnityEngine;

public class ScenceInit_2 : MonoBehaviour
{
    public Transform jack;
    public Vector3  StartPos;
    public float zhuijijuli;
    public Transform targetobj;
    bool onlyone;
    public float staytime = 10f;
    public GameObject talkobj;
    public Animator JXobj;

    void Awake()
    {
        
    }
    void Start()
    {
        //jiantou目标物体
        if (null != TaskInstructions.instance)
        {
            TaskInstructions.instance.tasktarget = targetobj;
        }

        // GetInt without a default returns 0 for a missing key, so a first visit shows the
        // tutorial.
        if (PlayerPrefs.GetInt("teachingmove") < 4)
        {
            JXobj.gameObject.SetActive(true);
            JXobj.SetInteger("step", 1);
        }
    }


    void Update()
    {
        if (!onlyone)
        {
            // onlyone makes the enemy switch happen once, on the first frame jack is out of range.
            if (Vector3.Distance(jack.position, StartPos) > zhuijijuli)
            {
                foreach (Transform item in EnemyManager.instance.Enemystra)
                {
                    item.GetComponent<EnemyShipMove>().movetype = EnemyMoveType.MoveTarget;

                }
                
                onlyone = true;
            }
        }
        if (PlayerPrefs.GetInt("teachingmove") == 1)
        {
            JXobj.SetInteger("step", 2);
        }
        if (PlayerPrefs.GetInt("teachingmove") == 2)
        {
            
            OpenTalking();
            JXobj.gameObject.SetActive(false);
            Invoke("OpenJiantou", 5f);
            Invoke("CloseTalking", 7f);
            // Writing 3 straight away keeps this block from running again next frame and queuing
            // more invokes.
            PlayerPrefs.SetInt("teachingmove", 3);
        }
        
        
    }
    void NextApplictation()
    {
        GL.Clear(false, true, Color.black);
        Application.LoadLevel("Landmap_Town_Public_02_line");
    }
    void OpenTalking()
    {
        talkobj.SetActive(true);
    }
    void OpenJiantou()
    {
        TaskInstructions.instance.gameObject.SetActive(true);
    }
    void CloseTalking()
    {
        talkobj.SetActive(false);
        PlayerPrefs.SetInt("teachingmove", 4);
    }
}
