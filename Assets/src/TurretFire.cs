/*
 * Aims a turret at the player's ship, fires pooled bullets on a cooldown, and takes damage from
 * player bullets until it is destroyed. Each FixedUpdate sorts the ship's flattened distance
 * against the radar and attack ranges and checks its angle against the horizontal and vertical
 * limits. It then turns the base and barrel toward the ship and advances the fire timer only when
 * both axes allow firing. Awake records the initial facing used by the angle checks, Start
 * registers the turret with TurretManager, and Die removes it and destroys the parent after 0.2 s.
 */
using UnityEngine;
using System;

public class TurretFire : MonoBehaviour
{
    public AttackType attackType;
    public TurretData turretData = new TurretData();

    private Transform barrel;
    private AttackRangeType fireRange;

    private bool isInAngleRange;            //是否在开火条件角度内
    private bool isInAngleRotation;      //是否在旋转条件角度内
    private bool isCanFire;               //是否可以开火

    /// <summary>
    /// Counts up in FixedUpdate while firing is allowed; StopFire parks it 0.2 s short of FireTime.
    /// </summary>
    private float fire_CDTimer;
    private float rotationSpeed = 60;
    private Transform[] Smokes;
    private Transform spawn;
    private Transform myship;
    private float angle_spawn_ship;

    /// <summary>
    /// Hold the facing from Awake; the horizontal angle limits are measured from this fixed
    /// direction, not from the current one.
    /// </summary>
    private Vector3 init_dir = Vector3.zero;
    private GameObject poolBullet;
    private float init_RotationAngle;
    private Quaternion init_qtr;
    //新增加的
    public GameObject TurretBaseIntact;
    public GameObject TurretBaseBroken; 
    public bool hasBaoZhaEffect; 
    public GameObject baozhaEffect; 

    private AudioSource _fireSource;

    GameObject TurretBullut_Pool;
    GameObject TurretEffect_Pool;
    public GameObject TurretHitEffect_Pool;
    private void Awake()
    {
        init_dir = transform.forward;
        init_qtr = transform.rotation;
        turretData.FullHP = turretData.Hp;
        // Requires a Barrel child with a spawn child; bullets leave from spawn and travel along
        // its forward.
        spawn = transform.Find("Barrel/spawn").transform;
        poolBullet = GameObject.Find("BulletPool");
        //炮台V转动时，转到极限以确定动画状态
        barrel = transform.Find("Barrel");
        // A barrel that cannot pitch is tilted once about its local right axis; the default 45
        // gives a fixed turn of -45 degrees.
        if (!turretData.V_CanRotation)
        {
            barrel.Rotate(Vector3.right, -1f * turretData.V_AngleRange);
        }
    }


    // Use this for initialization
    void Start()
    {
        _fireSource = gameObject.AddComponent<AudioSource>();
        //初始化为停止开火
        StopFire();
        // myship is read in every physics step from here on, so StateManager must have it set by
        // Start.
        myship = StateManager.instance.myship;
        TurretManager.instance.AddTurret(transform);
    }

    //临时的辅助线
    void DebugDraw()
    {
        // Red lines mark the attack distance and the horizontal limits from the initial facing.
        // White lines mark the radar distance one degree outside those limits, and green the
        // flattened direction to the ship.
        Vector3 attackRadius = transform.position + init_qtr * Vector3.forward * turretData.AttackDistance;
        Debug.DrawLine(transform.position, attackRadius, Color.red);

        Quaternion left = Quaternion.Euler(init_qtr.eulerAngles.x, init_qtr.eulerAngles.y - turretData.H_AngleRange, init_qtr.eulerAngles.z);
        Quaternion right = Quaternion.Euler(init_qtr.eulerAngles.x, init_qtr.eulerAngles.y + turretData.H_AngleRange, init_qtr.eulerAngles.z);
        Vector3 attackLeft = transform.position + left * Vector3.forward * turretData.AttackDistance;
        Vector3 attackRight = transform.position + right * Vector3.forward * turretData.AttackDistance;
        Debug.DrawLine(transform.position, attackLeft, Color.red);
        Debug.DrawLine(transform.position, attackRight, Color.red);


        left = Quaternion.Euler(init_qtr.eulerAngles.x, init_qtr.eulerAngles.y - turretData.H_AngleRange - 1, init_qtr.eulerAngles.z);
        right = Quaternion.Euler(init_qtr.eulerAngles.x, init_qtr.eulerAngles.y + turretData.H_AngleRange + 1, init_qtr.eulerAngles.z);
        attackLeft = transform.position + left * Vector3.forward * turretData.RadarDistance;
        attackRight = transform.position + right * Vector3.forward * turretData.RadarDistance;
        Debug.DrawLine(transform.position, attackLeft, Color.white);
        Debug.DrawLine(transform.position, attackRight, Color.white);


        Vector3 _test = myship.transform.position;
        _test.y = transform.position.y;
        Debug.DrawRay(transform.position, _test - transform.position, Color.green);
    }


    void FixedUpdate()
    {

        AttackRangeType _atr = CheckShipInFireRange();
        isInAngleRange = CheckShipInFireAngle();
        isInAngleRotation = CheckShipInRotationAngle();
        bool _atrFire = false, _avrFire = false;

        if (turretData.IsHCanMove)
        {
            // The base turns while the ship is within radar range and the horizontal limit, but
            // firing also needs the ship inside the attack distance.
            if (isInAngleRange && _atr != AttackRangeType.OUT_RADAR)
            {
                // Yaws toward the ship's position flattened to the turret's height; at a 0.02 s
                // fixed step, 10 × deltaTime closes a fifth of the remaining turn per step.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(myship.position.x, transform.position.y, myship.position.z) - transform.position), 10 * Time.deltaTime);
                if (_atr == AttackRangeType.IN_ATTACK)
                {
                    _atrFire = true;
                }
            }
        }
        else
        {
            //不可转动开火不受调整旋转限制，只受死亡范围限制
            _atrFire = _atr == AttackRangeType.IN_ATTACK;
        }

        if (turretData.IsVCanMove)
        {
            // Pitching also needs the ship within V_AngleRange of the horizontal, as seen from the
            // barrel.
            if (isInAngleRange && _atr != AttackRangeType.OUT_RADAR && isInAngleRotation)
            {
                // Only the pitch of the look rotation is used; the barrel keeps its own yaw and
                // roll, so it tilts without turning sideways.
                Quaternion _qtr = Quaternion.LookRotation(myship.position - barrel.position);
                Vector3 _newEuler = new Vector3(_qtr.eulerAngles.x, barrel.eulerAngles.y, barrel.eulerAngles.z);
                barrel.rotation = Quaternion.Slerp(barrel.rotation, Quaternion.Euler(_newEuler), 10 * Time.deltaTime);
                if (_atr == AttackRangeType.IN_ATTACK)
                {
                    _avrFire = true;
                }
            }
        }
        else
        {
            //不可转动开火不受调整旋转限制，只受死亡范围限制
            _avrFire = _atr == AttackRangeType.IN_ATTACK;
        }

        // Fires only when both axes allow it; a fixed axis allows it only within the attack distance.
        if (_atrFire && _avrFire)
        {
            FireCDTimer();
        }
        else
        {
            StopFire();
        }
    }

    private bool CheckShipCanFire_H()
    {
        if (!isCanFire)
        {
            Vector3 _ship_dir = myship.position;
            _ship_dir.y = transform.position.y;
            float forwardAngle = Vector3.Angle(transform.forward, init_dir);
            float shipAngle = Vector3.Angle(_ship_dir - transform.position, init_dir);
            isCanFire = forwardAngle >= shipAngle ? true : false;
        }
        return isCanFire;
    }

    private bool CheckShipCanFire_V()
    {
        return false;
    }

    //炮台攻击前摇cd
    private void FireCDTimer()
    {
        // Example with FireTime 2: after StopFire the timer is at 1.8, so about 0.2 s of allowed
        // firing passes before the first shot, then about 2 s between shots after each reset to 0.
        if (fire_CDTimer < turretData.FireTime)
        {
            fire_CDTimer += Time.deltaTime;
        }
        else
        {
            SelectAttackType();
            fire_CDTimer = 0;
        }
    }

    //炮台停火
    private void StopFire()
    {
        fire_CDTimer = turretData.FireTime - 0.2f;
    }
    #region Fire Type
    //选择开火方式
    private void SelectAttackType()
    {
        // All three types end in NormalFire; any other value fires nothing.
        switch (attackType)
        {
            case AttackType.ATTACK_NORMAL:
                NormalFire();
                break;
            case AttackType.ATTACK_HIGH:
                HighFire();
                break;
            case AttackType.ATTACK_SECTOR:
                SectorFire();
                break;
        }
    }

    private void NormalFire()
    {
        if (turretData.Bullet != null)
        {
            GameObject go = null;
            // The pooled object must carry BulletBase and Rigidbody, because both are set before
            // it flies.
            CacheManager.instance.PopFromCache(turretData.Bullet, out go); //炮弹Game object
            go.GetComponent<BulletBase>().myattack = turretData.Attack;
            // The bullet records this turret's transform as its shooter and gets the Turret bullet
            // type.
            go.GetComponent<BulletBase>().ship = transform;
            go.GetComponent<BulletBase>().mytype = BulletType.Turret;
            go.transform.position = spawn.position;
            go.transform.localScale = Vector3.one;
            // The bullet takes the barrel's rotation, but its velocity follows spawn.forward times
            // AttackForce, for example 30 units/s with the default.
            go.transform.eulerAngles = barrel.eulerAngles;
            go.transform.GetComponent<Rigidbody>().useGravity = turretData.Bullet_Use_Gravity;
            go.GetComponent<Rigidbody>().velocity = spawn.forward * turretData.AttackForce;
             _fireSource.PlayOneShot(TurretManager.instance.FireSound, 1);
        }
        if (turretData.FireEffect != null)
        {
            GameObject _des = null;
            CacheManager.instance.PopFromCache(turretData.FireEffect, out _des); //开火特效Game object
            _des.transform.localEulerAngles = new Vector3(0, 0, 0);
            _des.transform.localPosition = Vector3.zero;
            // The fire effect is not parented; it is placed at spawn at 0.3 scale.
            _des.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            _des.transform.position = spawn.position;
        }
    }

    private void HighFire()
    {
        NormalFire();
    }

    private void SectorFire()
    {
        NormalFire();
    }
    #endregion

    void OnCollisionEnter(Collision other)
    {
        // Only Bullet_CXP hits whose shooter is not tagged Enemy do damage. Damage is attack minus
        // Defense; for example, 1000 - 0 = 1000 takes a default 1000 Hp turret to 0 and triggers
        // Die.
        if (other.gameObject.tag == "Bullet_CXP")
        {
            BulletBase _bulletScript = other.collider.gameObject.GetComponent<BulletBase>();

            if (_bulletScript.ship.gameObject.tag != "Enemy")
            {
                int _hurt = _bulletScript.myattack - turretData.Defense;

                // Zero or negative damage is ignored, and a dead turret takes no further hits, so
                // collisions run Die at most once.
                if (_hurt > 0 && !turretData.IsDie)
                {
                    turretData.Hp -= _hurt;
                    PlaySmoke();
                    if (turretData.IsDie)
                    {
                        Die();
                    }
                }
            }
        }
    }

    //为炮台增加冒烟的效果
    private void PlaySmoke()
    {
        if (Smokes == null || (Smokes != null && Smokes.Length == 3)) return;
        int _curHp = turretData.Hp;
        int _maxHp = turretData.FullHP;

        // Integer thresholds on FullHP 1000: the first smoke shows for Hp 501–699, the second for
        // 201–499, and the third for 1–199 and at 0 or below. Hp of exactly 700, 500 or 200
        // matches no band and leaves the smokes unchanged.
        if (_curHp < _maxHp * 7 / 10 && _curHp > _maxHp * 5 / 10)
        {
            Smokes[0].gameObject.SetActive(true);
            for (int i = 0; i < Smokes.Length; i++)
            {
                if (i != 0)
                {
                    Smokes[i].gameObject.SetActive(false);
                }
            }
        }
        else if (_curHp < _maxHp * 5 / 10 && _curHp > _maxHp * 2 / 10)
        {
            Smokes[1].gameObject.SetActive(true);
            for (int i = 0; i < Smokes.Length; i++)
            {
                if (i != 1)
                {
                    Smokes[i].gameObject.SetActive(false);
                }
            }
        }
        else if (_curHp < _maxHp * 2 / 10 && _curHp > 0)
        {
            Smokes[2].gameObject.SetActive(true);
            for (int i = 0; i < Smokes.Length; i++)
            {
                if (i != 2)
                {
                    Smokes[i].gameObject.SetActive(false);
                }
            }
        }
        else if (_curHp <= 0)
        {
            Smokes[2].gameObject.SetActive(true);
            for (int i = 0; i < Smokes.Length; i++)
            {
                if (i != 2)
                {
                    Smokes[i].gameObject.SetActive(false);
                }
            }
        }
    }

    //炮台被击毁
    private void Die()
    {
        if (turretData.DieEffect != null)
        {
            GameObject _des = null;
            CacheManager.instance.PopFromCache(turretData.DieEffect, out _des);
            _des.transform.localEulerAngles = new Vector3(0, 0, 0);
            _des.transform.localPosition = Vector3.zero;
            _des.transform.localScale = Vector3.one;
            _des.transform.position = transform.position;
        }

        //新加入的
        if (hasBaoZhaEffect)
        {
			baozhaEffect.SetActive(true);
        }

        // Stops firing during the 0.2 s before the destroy.
        enabled = false;
        // Unregistering before the delayed destroy keeps TurretManager's list free of turrets that
        // are about to go.
        TurretManager.instance.RemoveTurret(transform);
        //为完成关卡加入
        Destroy(transform.parent.gameObject, 0.2f);
     
        // The intact base is swapped for the broken one only when both are assigned.
        if (TurretBaseIntact != null && TurretBaseBroken != null)
        {
			TurretBaseIntact.gameObject.SetActive(false);
			TurretBaseBroken.gameObject.SetActive(true);
        }
    }

    //检测玩家位于炮台的哪个区域
    private AttackRangeType CheckShipInFireRange()
    {
        // Distances use the ship flattened to the turret's height. Example with radar 40 and
        // attack 30: 45 is OUT_RADAR, 35 or exactly 30 is BETWEEN_ATTACK_RADAR, and 25 is
        // IN_ATTACK.
        AttackRangeType ret = AttackRangeType.OUT_RADAR;

        Vector3 vtrans = myship.position;
        vtrans.y = transform.position.y;
        float distance = Vector3.Distance(transform.position, vtrans);
        if (distance > turretData.RadarDistance)
        {
            ret = AttackRangeType.OUT_RADAR;
        }
        else if (distance >= turretData.AttackDistance && distance <= turretData.RadarDistance)
        {
            ret = AttackRangeType.BETWEEN_ATTACK_RADAR;
        }
        else
        {
            ret = AttackRangeType.IN_ATTACK;
        }

        return ret;
    }

    private bool CheckShipInRotationAngle()
    {
        Vector3 _sPos = myship.position;
        _sPos.y = barrel.position.y;
        Vector3 _new_forward = _sPos - barrel.position;
        Vector3 _ship_dir = myship.position - barrel.position;

        // The angle between the ship's direction and its flattened copy is the ship's elevation
        // from the barrel; for example, 10 units up at 10 units out is 45 degrees, which is inside
        // the default limit.
        float _angle = Vector3.Angle(_ship_dir, _new_forward);

        return (_angle > Mathf.Abs(turretData.V_AngleRange)) ? false : true;
    }

    //玩家是否位于一个顺滑的开火区间内
    private bool CheckShipInFireAngle()
    {
        Vector3 _sPos = myship.position;
        _sPos.y = barrel.position.y;
        Vector3 _new_forward = _sPos - barrel.position;
        // Vector3.Angle is unsigned, so the ship counts only within ±H_AngleRange of the Awake
        // facing; with 45, a ship 50 degrees off to either side is out.
        float angle_ship = Vector3.Angle(_new_forward, init_dir);

        return (angle_ship > turretData.H_AngleRange) ? false : true;
        
    }


    public void DieAfterLevelFinish()
    {
        // Called from TurretManager.LevelFinish; it follows the same Die path, including the
        // pooled effect and the delayed destroy.
        Die();
    }

}
