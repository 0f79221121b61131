/*
 * Base for monsters: it holds Hp, Attack and Defense, empty virtual attack, damage and die hooks,
 * and a repeating timer that calls timerFunc while it is started.
 */
using UnityEngine;

public class MonsterBase : MonoBehaviour
{

    public int Hp;
    public TimerFunc timerFunc;
    public int Attack;
    public int Defense; //目前暂不参与游戏数值计算
    public int FullHP
    {
        get
        {
            return fullHp;
        }
        set
        {
            fullHp = value;
        }
    }
    [Tooltip("方是否可以穿行，例如龙卷风")]
    [SerializeField]
    public bool isTrigger;
    public bool start_Timer = false;
    public float CDTime = 2;

    private float timer = 0;
    private int fullHp;
    // Use this for initialization
    public void Start()
    {
        GetComponent<Collider>().isTrigger = isTrigger;
        // FullHP is the Hp value at Start, copied before any damage.
        FullHP = Hp;
        // The timer starts full, so the first Update after StartTimer calls timerFunc at once.
        // With CDTime 2, a call comes right away and then about every 2 s.
        timer = CDTime;
    }

    // Update is called once per frame
    public void Update()
    {
        if (start_Timer)
        {
            if (timer < CDTime)
            {
                timer += Time.deltaTime;
            }
            else
            {
                if (timerFunc != null)
                {
                    timerFunc();
                }
                timer = 0;
            }
        }
    }

    public virtual void AttackFunc()//攻击
    {

    }

    public virtual void DamageFunc()
    {

    }

    public virtual void DieFunc()
    {

    }

    public void StartTimer()
    {
        start_Timer = true;
    }

    public void StopTimer()
    {
        start_Timer = false;
        // Resetting to CDTime makes the next StartTimer fire immediately as well.
        timer = CDTime;
    }
}
