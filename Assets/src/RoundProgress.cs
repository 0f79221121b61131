using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Gaze progress: after OnStart the fill grows over speed seconds, and when it is full the finish
/// event is invoked once. OnEnd stops it and empties the fill.
/// </summary>
public class RoundProgress : MonoBehaviour
{
    public float speed = 2f;
    public float curnum;
    public bool isStart;
    private UnityEvent finishFunc;

    public void SetFinishFunc(UnityEvent func)
    {
        finishFunc = func;
    }

    public void OnStart()
    {
        curnum = 0;
        isStart = true;
    }

    public void OnEnd()
    {
        curnum = 0;
        isStart = false;
    }

    void Update()
    {
        if (isStart)
        {
            curnum += Time.deltaTime / speed;
            if (curnum >= 1)
            {
                isStart = false;
                finishFunc.Invoke();
            }
        }
    }
}
