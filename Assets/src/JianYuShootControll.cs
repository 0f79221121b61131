/*
 * Controls a turret that fires homing bullets through the GenZongBulletControll on spawn. Start
 * copies bullet settings into that controller. Once per run, through a StaticManager flag, it also
 * registers a "Shoot" event on the clip named "shetou_effects_attack". While SetShoot is true,
 * Update checks whether the player is inside the spawn's forward cone, and after a countdown it
 * fires the animator's "Shoot" trigger.
 */
using UnityEngine;

public class JianYuShootControll : MonoBehaviour
{
    public GameObject spawn;
    public float time_gap;     //间隔发射子弹的时间抛
    public GameObject bullet;
    public int bulletNum_Min;
    public int bulletNum_Max;
    public int damage;
    public float bulletStayTime;
    public float shootAnimTime;
    [Range(0,1)]
    public float attackRange;
    private GenZongBulletControll genZongBulletControll;
    private bool _startShoot;
    private bool canFire;
    private float timer;
    private GameObject Target;
    private Animator animator;

    private bool hasSetAnimEvent = false;
    // Use this for initialization
    void Awake()
    {
        // 2 s is the delay before the first shot once the target is in the cone. The same value is
        // restored whenever aim is lost or shooting is turned off.
        timer = 2f;
    }

    void Start()
    {
        // StartChackShoot assumes this lookup found an object.
        Target = GameObject.FindGameObjectWithTag("Player");        
        genZongBulletControll = spawn.GetComponent<GenZongBulletControll>();
        genZongBulletControll.bullet = bullet;
        genZongBulletControll.damage = damage;
        genZongBulletControll.bulletNum_Min = bulletNum_Min;
        genZongBulletControll.bulletNum_Max = bulletNum_Max;
        genZongBulletControll.bulletStayTime = bulletStayTime;
        animator = GetComponent<Animator>();
        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;

        // The static flag makes only the first instance to start register the event on the shared
        // clip.
        if (!StaticManager.HadSetJianYuShootAnimEvent)
        {
            StaticManager.HadSetJianYuShootAnimEvent = true;
            foreach (AnimationClip clip in clips)
            {
                if (clip.name.Contains("shetou_effects_attack"))
                {
                    StaticManager.AddAnimEvent(clip, shootAnimTime, "Shoot", false);
                    break;
                }
            }
        }
    }
	
    // Update is called once per frame
    void Update()
    {
        if (_startShoot)
        {
            StartChackShoot();
        }
    }
    void StartChackShoot()
    {
        //首先，判断目标
        //当前点的位置（只考虑前两个坐标，因为舰载炮是X，Z平面的运动）
        Vector3 curPos = spawn.transform.position;
        //目标点的位置（只考虑前两个坐标，因为是舰船我只需要关系舰船的位置）
        curPos.y = Target.transform.position.y;
        //以舰船为原点A，计算目标点B的向量（归一化后）                   
        Vector3 target = (Target.transform.position - curPos).normalized;
        //点积 = cos夹角
        float dot = Vector3.Dot(target, spawn.transform.forward);
        //如果计算出点积大于给定比率，则认为目标在有效范围内，可以开火
        canFire = dot > attackRange;
        //如果到达了开火状态
        if (canFire)
        {
            // Example: with attackRange 0.5 the target must lie within 60 degrees of the spawn's
            // forward. The first shot then comes after 2 s, and later ones every time_gap seconds
            // while the target stays in the cone.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                animator.SetTrigger("Shoot");
                timer = time_gap;
            }
        }
        else
        {
            // Leaving the cone resets the countdown, so each return to the cone waits the full 2 s
            // again.
            timer = 2f;
        }
    }
    //攻击伤害
    private void Shoot()
    {
        // Private, so it is reached by name through the "Shoot" event registered in Start.
        genZongBulletControll.Shoot();
    }
    //停止攻击
    public void StopShoot()
    {
        genZongBulletControll.DestroyBullet();
    }

    //服务器传过来的战斗标志数据
    public bool SetShoot
    {
        set
        {
            _startShoot = value;
            if (!_startShoot)
            {
                // Turning shooting off resets the countdown, so the next start waits 2 s before
                // firing.
                timer = 2f;
            }
        }
    }
}
