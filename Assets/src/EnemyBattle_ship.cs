/*
 * Enemy ship combat behaviour built on Battle_Ship. Awake collects the ship's child points, loads
 * stats from equipment templates in Init and spawns a blood bar. Update, for aggressive enemies
 * only, counts down weapon cooldowns and fires the bow CSP or a broadside at the player when range
 * and angle allow. Bullet collisions feed IsHurt, which lowers Hp, refreshes the bar and lets
 * ShipSmoke swap damage effects by health stage. At zero Hp, Die runs once: it wrecks the ship,
 * updates EnemyManager, may advance the scene and drops prizes.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 敌船战斗脚本
/// </summary>
public class EnemyBattle_ship : Battle_Ship {

    //------------------面板数值-----------
    public EnemyShipType enemyshiptype = EnemyShipType.Neutral;//敌船的类型
    /// <summary>
    /// Full width of the broadside cone in degrees, centred on 90° from the bow; the default 10
    /// allows firing between 85° and 95°.
    /// </summary>
    public float AttackAngle_CXP = 10f; //能被CXP攻击范围
	
	public FocusType BoxType = FocusType.equit;//宝箱类型
	public int MyTeam; //敌人所属队伍
	public int ChestBoxID; //掉落宝箱ID
    
	public PlayerType playertype = PlayerType.Npc;//角色类型
    
    public  bool isAttack;//是否攻击
    public bool isPassBoss; //通过BOSS
    [HideInInspector]
    public Transform myship;
    [HideInInspector]
    public Transform CanAttackEnemy;//可以攻击的敌人
    
    [HideInInspector]
	public GameObject AttackPoints;//攻击点
	public Transform smoketra;//火焰烟火
	
	
	BulletType mybullettype;//子弹类型
	
	[HideInInspector]
	public float CXP_CDtime = 1f;
	[HideInInspector]
	public float CSP_CDtime = 1f;
	
	EnemyShipMove mymovescript;//船体控制
	
	Transform playership;//己方船体
	
	/// <summary>
	/// Captured after Init, so it includes any hull Hp from the CT template; the smoke stages are
	/// fractions of it.
	/// </summary>
	int FullHp;//初始血量


    public int EnemyshipID;

    public float PatrolRange=80;  //巡逻范围
    public UnityEngine.Events.UnityEvent ActionEvent;

    //计时器
    float cxptime_left = 0f;
    float cxptime_right = 0f;
    float csptime = 0f;
    //距离及角度测算变量(自动攻击功能)
    Vector3 myvec;
    Vector3 targetvec;
    float distance;
    float angle0;
	float front;
    float rightleft;
    Vector3 targetDir0;

    
	//******显示敌方血量管理脚本
    public BloodLine myblood;

    public Transform[] Smokes = new Transform[3];

	public GameObject brokenshipobj;

	/// <summary>
	/// Last damage stage shown, so each stage's effect is spawned only once.
	/// </summary>
	private ShipBloodtype curSBT;
    GameObject shipobj;

    /// <summary>
    /// Local height of the blood bar above the ship's pivot.
    /// </summary>
    public float BloodUIHeight = 6;
    // Use this for initialization
    public override void Awake () {
        base.Awake();
        // These child paths under Ship_1_box, including L and R below, must exist in the prefab; a
        // missing Ship_1_box, L or R makes Awake fail.
        shipobj = transform.FindChild("Ship_1_box").gameObject;
        smoketra = transform.FindChild("Ship_1_box/Smoke_position");

        movescript = GetComponent<EnemyShipMove>();

        if(transform.FindChild("Ship_1_box/AttackPoints")!=null)
	   {
           AttackPoints = transform.FindChild("Ship_1_box/AttackPoints").gameObject;
             AttackPoints.SetActive(false);
          }
		  
		 // This check sees Hp before Init runs, so it uses the value set on the component, not the
		 // CT template value.
		 if (enemyshiptype == EnemyShipType.Attack || enemyshiptype == EnemyShipType.AttackWait)
        {
            if (Hp > 0)
            {
                isAttack = true;
            }
        }

		// mymovescript must be set before Init, because Init's CF branch writes its speeds.
		mymovescript = GetComponent<EnemyShipMove>();
        Init();
        this.myship = transform;//敌方战船
		FullHp = Hp;
		playership = StateManager.instance.myship;
        //左舷
        Transform cxpl = transform.FindChild("Ship_1_box/L");
		// Every direct child of L and R becomes a broadside firing point on that side.
		foreach(Transform child in cxpl)
		{
			CXP_L.Add(child);
		}
        //右舷
        Transform cxpr = transform.FindChild("Ship_1_box/R");
        foreach (Transform child in cxpr)
        {
            CXP_R.Add(child);
        }
    }

   public override void Init()
	{
	  //------------角色装备
	   //CXP
	   if(CXPid != 0)
		{
			// Each nonzero equipment id indexes LocalData.EquitTempleteDataArray; AttackDistance
			// is stored as text, and int.Parse throws if it is not a whole number.
			EquitTemplete tmpequit = LocalData.EquitTempleteDataArray[CXPid];
			this.Attack_CXP = tmpequit.AttackNomal;
           CXP_CDtime = tmpequit.CD;
            attackdistance_CXP = int.Parse(tmpequit.AttackDistance);
            fireforce_CXP = tmpequit.FireForce;
			//子弹类型
			BulletName_cxp= tmpequit.BulletName;
            BulleteffectName_cxp = tmpequit.BulleteffectName;
		}
		//CSP
	   if(CSPid != 0)
		{
			EquitTemplete tmpequit = LocalData.EquitTempleteDataArray[CSPid];
			this.Attack_CSP = tmpequit.AttackNomal;
			attackdistance_CSP = int.Parse(tmpequit.AttackDistance);
            CSP_CDtime = tmpequit.CD;
		}

        //CT
        if (CTid != 0)
		{
			EquitTemplete tmpequit = LocalData.EquitTempleteDataArray[CTid];
			// A CT template replaces Hp outright.
			Hp = tmpequit.Hp;
		}
		//CF
	   if(CFid != 0)
		{
			EquitTemplete tmpequit = LocalData.EquitTempleteDataArray[CFid];
			mymovescript.MoveSpeed = tmpequit.Speedmove;
           mymovescript.MoveAddSpeed = tmpequit.Speedadd;
           mymovescript.RotateAddSpeed = tmpequit.Rotateadd;
        }
		//ZP
	    if(ZPid != 0)
		{
			EquitTemplete tmpequit = LocalData.EquitTempleteDataArray[ZPid];
			Attack_ZP = tmpequit.AttackNomal;
			attackdistance_ZP = int.Parse(tmpequit.AttackDistance);
            fireforce_ZP = tmpequit.FireForce;
            BulletName_ZP = tmpequit.BulletName;
            BulleteffectName_ZP = tmpequit.BulleteffectName;
        }

        //UI面板数据初始化
	   if(EnemyshipID != 0)
		{
			// Without an EnemyshipID no blood bar is made, so IsHurt updates no bar unless one was
			// assigned in the Inspector.
			InitBloodUI();
		}
		else
		{
           Debug.Log(this.transform.name + "没指定敌船ID");
		}
	}

    private void InitBloodUI()
    {
        var obj = Instantiate(Resources.Load("UI/Blood/BloodLine")) as GameObject;
        obj.transform.SetParent(transform);
        obj.transform.localPosition = new Vector3(0, BloodUIHeight, 0);
        // The bar prefab is shrunk to a hundredth of its size and raised BloodUIHeight units above
        // the ship.
        obj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        myblood = obj.GetComponent<BloodLine>();
        myblood.curtype = enemyshiptype;
        myblood.id = EnemyshipID;
        // The bar is given the player's VRCentertra to face.
        myblood.lookattgarget = StateManager.instance.myship.GetComponent<PlayerBattle_ship>().VRCentertra;
    }
	// Update is called once per frame
	void Update ()
	{
        if(isAttack) //是否为攻击敌船
		{
             // Only ships whose playertype is Enemy fire; other types can still have isAttack set
             // by a hit but never shoot.
             if(playertype!=PlayerType.Enemy) //只有狂暴船攻击
             {
                 return;
             }
             //冷却时间
            if (cxptime_left > 0) cxptime_left -= Time.deltaTime;
            if (cxptime_right > 0) cxptime_right -= Time.deltaTime;
            if (csptime > 0) csptime -= Time.deltaTime;

            //视野侦察自动攻击CSP
            myvec = this.transform.position;
            targetvec = StateManager.instance.myship.position;
		    distance = Vector3.Distance(myvec,targetvec);
            // The CXP range gates both weapons, so the bow CSP also fires only within
            // attackdistance_CXP.
            if (distance < attackdistance_CXP)
            {
                targetDir0 = targetvec - myvec;
                angle0 = Vector3.Angle(targetDir0, transform.forward);
                front = Vector3.Dot(targetDir0, transform.forward);
                rightleft = Vector3.Dot(targetDir0, transform.right);
                //距离合适
                //CSP正前方攻击
                if (front > 0 && angle0 < 5 && CSPid != 0 && csptime <= 0)
                {

                     // CSP fires only with the player ahead and within 5° of the bow.
                     StartCoroutine("Fire_CSP", 1); //战击船必会发射CSP
                    csptime = CSP_CDtime;
                    
                }

		        //CXP右舷攻击
                if (rightleft > 0)
                {
                    // rightleft > 0 means the player is on the starboard side, which fires with
                    // side argument 2; the port branch below uses 1. Both branches need angle0
                    // inside the broadside cone.
                    if (angle0 > 90 - (AttackAngle_CXP/2) && angle0 < 90 + (AttackAngle_CXP/2) && cxptime_right <= 0)
                    {
                        // The second argument is 1 when the player is within 30% of CXP range,
                        // else 0: with a range of 100, anything closer than 30 units gives 1.
                        if (Vector3.Distance(this.transform.position, playership.transform.position) < attackdistance_CXP * 30f / 100f)
                        {
                            StartCoroutine(Fire_CXP(2, 1, UpPower));
                        }
                        else
                        {
                            StartCoroutine(Fire_CXP(2, 0, UpPower));

                        }

                        cxptime_right = CXP_CDtime;
                    }
                }
                //CXP左舷攻击
                else if (rightleft < 0 && angle0 > 90 - (AttackAngle_CXP/2) && angle0 < 90 + (AttackAngle_CXP/2) && cxptime_left <= 0)
                {

                    if (Vector3.Distance(this.transform.position, playership.transform.position) < attackdistance_CXP * 30f / 100f)
                    {
                        StartCoroutine(Fire_CXP(1, 1, UpPower));
                    }
                    else
                    {
                        StartCoroutine(Fire_CXP(1, 0, UpPower));
                    }


                    // Left and right keep separate timers, so both broadsides can fire within one
                    // cooldown period.
                    cxptime_left = CXP_CDtime;
                }
            }
       }
   }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Bullet_CXP")
        {
             BulletBase bulletbase = other.collider.gameObject.GetComponent<BulletBase>();
            // Damage is the bullet's attack minus this ship's defense; for example, 50 attack
            // against 20 defense takes 30 Hp.
            int damage = bulletbase.myattack - defense;
            IsHurt(damage);
            // A bullet from a known equipment may add a debuff: type 1 slows and type 2 burns, and
            // neither starts again while its flag is already set.
            if (bulletbase.equitid != 0)
            {
                EquitTemplete _equitTemplete = LocalData.EquitTempleteDataArray[bulletbase.equitid];
                if (_equitTemplete.DeBufftype == 1 && !buffslow)
                {
                    StartCoroutine(Deceleration(bulletbase.equitid));
                }
                else if (_equitTemplete.DeBufftype == 2 && !buffburn)
                {
                    StartCoroutine(BruningBuff(bulletbase.equitid));
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Bullet_CSP")
        {
            Bullet_CSP bulletbase = other.gameObject.GetComponent<Collider>().gameObject.GetComponent<Bullet_CSP>();
            // CSP bullets fired by an Enemy-tagged ship are ignored, so enemies do not hurt one
            // another with CSP.
            if (bulletbase.ship.tag == "Enemy")
            {
                return;
            }
            int damage = bulletbase.myattack - defense;
            IsHurt(damage);
        }
    }

    public void IsHurt(int damage)
    {
		// Hp is lowered only while above zero, so hits after death change nothing but still
		// refresh the bar and run the smoke check.
		if(Hp>0)
		{
			Hp -= damage;
		}

		// Any non-neutral ship turns aggressive once hit while still alive.
		if(enemyshiptype!=EnemyShipType.Neutral)
		{
			if(Hp>0)
			{
				isAttack = true;
			}
		}


        if (null != myblood)
        {

            myblood.SetBloodLine(Hp, FullHp);
        }
        
        ShipSmoke();
    }

    void ShipSmoke()
    {
		// Stages use integer percentages of FullHp. With FullHp 1000, Slight covers 601–949, Midle
		// 201–599 and Damage 1–199, and Hp <= 0 dies. Exactly 950, 600 or 200 match no stage and
		// keep the current one.
		if (Hp < FullHp * 95 / 100 && Hp > FullHp * 60 / 100)
        {
            if (curSBT != ShipBloodtype.Slight)
            {   
				curSBT = ShipBloodtype.Slight;
				// Effects from the previous stage under smoketra are destroyed before the new one
				// is attached.
				foreach (Transform t in smoketra)
				{
					Destroy(t.gameObject);
				}

				// The effect prefab name comes from the ship's EnemyShipData row; with EnemyshipID
				// 0, only a log line is written.
				if (EnemyshipID != 0)
				{
					EnemyShipData curEnemyShipData = LocalData.EnemyShipDataArray[EnemyshipID];
					GameObject go = Instantiate(Resources.Load("Ship/Ship_Effects/" + curEnemyShipData.smallfire)) as GameObject;
					go.transform.parent = smoketra;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
				}
				else
				{
					Debug.Log("敌人ID为0");
				}
			}
        }
        else if (Hp < FullHp * 60 / 100 && Hp > FullHp * 20 / 100)
        {
            if (curSBT != ShipBloodtype.Midle)
            {
                

				curSBT = ShipBloodtype.Midle;
				foreach (Transform t in smoketra)
				{
					Destroy(t.gameObject);
				}

				if (EnemyshipID != 0)
				{
					EnemyShipData curEnemyShipData = LocalData.EnemyShipDataArray[EnemyshipID];
					GameObject go = Instantiate(Resources.Load("Ship/Ship_Effects/" + curEnemyShipData.middlefire)) as GameObject;
					go.transform.parent = smoketra;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;

                    // ActionEvent runs the first time the Midle stage is entered and is then
                    // cleared so it never repeats.
                    if (ActionEvent != null)
                    {
                        ActionEvent.Invoke();
                        ActionEvent = null;
                    }
               

                }
				else
				{
					Debug.Log("敌人ID为0");
				}
			}
        }
        else if (Hp < FullHp * 20 / 100 && Hp > 0)
        {
            if (curSBT != ShipBloodtype.Damage)
            {
             
				curSBT = ShipBloodtype.Damage;
				foreach (Transform t in smoketra)
				{
					Destroy(t.gameObject);
				}

				if (EnemyshipID != 0)
				{
					EnemyShipData curEnemyShipData = LocalData.EnemyShipDataArray[EnemyshipID];
					GameObject go = Instantiate(Resources.Load("Ship/Ship_Effects/" + curEnemyShipData.bigfire)) as GameObject;
					go.transform.parent = smoketra;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
				}
				else
				{
					Debug.Log("敌人ID为0");
				}
			}
        }
        else if (Hp <= 0)
        {
            // curSBT guards Die, so it runs only once even if more hits arrive.
            if(curSBT != ShipBloodtype.Die)
            {
                curSBT = ShipBloodtype.Die;
                Die();
            }

        }
    }

     public  void Die()
    {
        isAttack = false;
        if (myblood != null)
            Destroy(myblood.gameObject,0.3f);
        // Turning the collider off stops further hits; the object itself is destroyed 14 seconds
        // later.
        transform.GetComponent<Collider>().enabled = false;
        if (EnemyManager.instance != null)
        {
            // Removing this ship before the checks below makes Count the number of enemies still
            // left.
            EnemyManager.instance.Enemystra.Remove(transform);
            EnemyManager.instance.IsShowBoss();
        }

        // The intact model is hidden and the wreck shown in its place.
        shipobj.SetActive(false);
        brokenshipobj.SetActive(true);

        //播放烟火
        brokenshipobj.GetComponent<Explosion>().Boo();
       //14秒后船消失，销毁物体
        Destroy(transform.gameObject,14f);

        mymovescript.MoveSpeed = 0;//速度为零
        // Agent speed is zeroed so the wreck no longer moves under navigation.
        transform.GetComponent<NavMeshAgent>().speed = 0;
        transform.GetComponent<NavMeshAgent>().acceleration = 3;
        
        //如果是周游类型，要消除
        if (transform.GetComponent<SWS.navMove>() != null)
        {
            transform.GetComponent<SWS.navMove>().enabled = false;
        }
        //如果是需要通过BOSS关卡
        if (isPassBoss)
        {
            // A ship flagged isPassBoss advances to the next scene as soon as it dies.
            GameSceneManager.GetInstance().GoToNextScene();
        }

        // In scenes with PassType 2, a ship with a ChestBoxID drops its chest only while more than
        // one enemy remains. The last kill instead spawns the scene's pass prize, and with exactly
        // one enemy left nothing drops.
        if (GameSceneManager.GetInstance().GetSceneIdData(-1).PassType == 2)
        {
            if (EnemyManager.instance.Enemystra.Count > 1 )
            {
                if (ChestBoxID != 0)
                {
                    DorpBox(ChestBoxID);
                }
            }

            else if (EnemyManager.instance.Enemystra.Count == 0)
            {
                //读取掉落数据
                SceneIdData scData = GameSceneManager.GetInstance().GetSceneIdData(-1);
                int meshid = scData.PassItemID;
                // One prefab serves every prize: PassItemType 1 configures it as equipment, 2 as a
                // crew member, and 3 only logs, leaving the prefab unconfigured.
                GameObject obj = Instantiate(Resources.Load("Ship/PrizeItems/EquitPrize_weapon")) as GameObject;
                //装备
                if (scData.PassItemType == 1)
                {
                    obj.GetComponent<PrizeItemEffect>().mytype = PrizeItemType.equit;
                    obj.GetComponent<PrizeItemEffect>().meshid = meshid;
                    obj.transform.FindChild("RayCollider").GetComponent<RayFocus>().mytype = FocusType.equit;                 
                    obj.transform.FindChild("RayCollider").GetComponent<RayFocus>().equitid = meshid;
                }
                //船员
                else if (scData.PassItemType == 2)
                {
                    obj.GetComponent<PrizeItemEffect>().mytype = PrizeItemType.seaman;
                    obj.GetComponent<PrizeItemEffect>().meshid = meshid;
                    obj.transform.FindChild("RayCollider").GetComponent<RayFocus>().mytype = FocusType.People;
                    obj.transform.FindChild("RayCollider").GetComponent<RayFocus>().seamanid = meshid;
                                                
                }
                //金币
                else if(scData.PassItemType == 3)
                {
                    Debug.Log("金币");
                }


                obj.transform.position = this.transform.position;

            }


        }
        else
        {
            // In other pass types, a chest drops on every kill that has a ChestBoxID.
            if (ChestBoxID != 0)
            {
                Debug.Log("id : " + ChestBoxID);
                DorpBox(ChestBoxID);
            }
        }
    }

    void DorpBox(int id)
    {
        GameObject obj = Instantiate(Resources.Load("Ship/PrizeItems/EquitPrize_weapon")) as GameObject;
        // BoxType picks how the shared prize prefab is configured; Gold only logs, so that prize
        // keeps its prefab defaults.
        if (BoxType == FocusType.equit)//装备
        {
            obj.GetComponent<PrizeItemEffect>().mytype = PrizeItemType.equit;
            obj.GetComponent<PrizeItemEffect>().meshid = id;
            obj.transform.FindChild("RayCollider").GetComponent<RayFocus>().mytype = FocusType.equit;
            obj.transform.FindChild("RayCollider").GetComponent<RayFocus>().equitid = id;
        }
        else if (BoxType == FocusType.People)//船员
        {
            obj.GetComponent<PrizeItemEffect>().mytype = PrizeItemType.seaman;
            obj.GetComponent<PrizeItemEffect>().meshid = id;
            obj.transform.FindChild("RayCollider").GetComponent<RayFocus>().mytype = FocusType.People;
            obj.transform.FindChild("RayCollider").GetComponent<RayFocus>().seamanid = id;
        }
        else if (BoxType == FocusType.Gold)//金币
        {
            Debug.Log("获取金币");
        }
        // Every box, configured or not, is placed at the dying ship's position.
        obj.transform.position = this.transform.position;

    }
}
