/*
 * Points this arrow at tasktarget every frame while istask is set. Scene scripts retarget it
 * through the static instance.
 */
using UnityEngine;

public class TaskInstructions : MonoBehaviour
{
    public static TaskInstructions instance;
    public Transform tasktarget;
    public bool istask = true;
    //初始化赋值静态类
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }

    void Update()
    {
        if (istask&&null!=tasktarget)
        {
            transform.LookAt(tasktarget);
        }
    }
}
