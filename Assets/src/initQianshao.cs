/*
 * Drives a scene's task steps. Start hides the notice object and the trigger, SecondStep reveals
 * them and points the task guide at the notice object, and ChangeTargetToSecond moves the guide to
 * flag_second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class initQianshao : InitBase
{  
    public int SecID;
    //电脑 提示对象
    public GameObject NoticeObject;
    public GameObject JingyuTrigger;

    public GameObject GetPowerEffect;

    public GameObject flag_second;

    // 其他特效物体
    public GameObject AttackEffect;

    // Use this for initialization
    void Start()
    {
        base.Start();
		NoticeObject.SetActive(false);
        //设置成假
        JingyuTrigger.SetActive(false);
    }

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SecondStep()
    {
        NoticeObject.SetActive(true);
        JingyuTrigger.SetActive(true);
        GetPowerEffect.SetActive(true);
        // The effect is placed at the main camera's position at the moment this runs.
        GetPowerEffect.transform.position = Camera.main.transform.position;
		// target is inherited from InitBase, and TaskInstructions receives it only when an
		// instance exists.
		target = NoticeObject.transform;

		//设置任务目标
		if (TaskInstructions.instance != null && target != null)
			TaskInstructions.instance.tasktarget = target;

    }

    public void ChangeTargetToSecond()
    {
        target = flag_second.transform;

        if (TaskInstructions.instance != null && target != null)
            TaskInstructions.instance.tasktarget = target;
        // AttackEffect is optional; if it is unset, this step is skipped.
        if(AttackEffect!=null)
        AttackEffect.SetActive(false);
    }

    public void CloseTarget()
    {
        NoticeObject.SetActive(false);
    }

}
