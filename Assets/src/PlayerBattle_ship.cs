/*
 * Drives the player's ship for head-mounted VR play, extending Battle_Ship. Awake loads sounds,
 * spawns a device camera rig in war state, finds the range indicators and weapon points under the
 * ship, and loads equipment stats either from saved PlayerPrefs ids or from fixed template ids,
 * depending on playertype. Each frame, Update turns head yaw from VRCentertra into a weapon
 * choice, shows an aim indicator while an aim input is held, starts fire coroutines on fire input,
 * and drains per-weapon cooldowns that drive UI fills. Collisions and IsHurt lower Hp, and
 * ShipSmoke shows smoke stages and calls Die, which restarts the scene after 3 seconds. A
 * per-second countdown from scene data also ends in Die.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerBattle_ship : Battle_Ship {
    /// <summary>
    /// Chooses which Awake branch runs. Because &amp;&amp; binds tighter than ||, Update's weapon
    /// block runs for PlayerTemplete in any game state, but for PlayerShipWar only in war state.
    /// </summary>
    public PlayerType playertype = PlayerType.Npc;
    #region 自身属性

    [HideInInspector]
    public PlayerBattle_ship myplayerBattle;  //玩家转换为船
    [HideInInspector]
    public Transform myship;// 自身

    [HideInInspector]
    public Transform CanAttackEnemy; //OC雷达 范围内的敌人

    /// <summary>
    /// Cooldown in seconds. RefleshAttribute or the template branch overwrite it from the equipment
    /// table. Update uses it both as the reset value and as the divisor of the cooldown fill, so a
    /// zero value would make the fill divide by zero.
    /// </summary>
    [HideInInspector]
    public float CXP_CDtime = 1f; //加农炮cd
    [HideInInspector]
    public float LD_CDtime = 1f; //二分之一加农炮 cd
    [HideInInspector]
    public float HYT_CDtime = 1f; //─霍羽筒cd
    [HideInInspector]
    public float CSP_CDtime = 1f;// 臭雾炮cd
    [HideInInspector]
    public float PJP_CDtime = 1f;  //-漂积炮  
    #endregion

    #region 范围
    /// <summary>
    /// Awake finds this and the other range transforms by child path and hides them. HideAllRange
    /// then switches them off every frame, so none of them may be missing.
    /// </summary>
    [HideInInspector]
    public Transform Range_S;//CSP
    [HideInInspector]
    public Transform Range_L;//CXP
    [HideInInspector]
    public Transform Range_R;//CXP
    [HideInInspector]
    public Transform Range_PJP;//PJP
    #endregion
    [HideInInspector]
    public PlayerShipMove mymove; //自身移动组件

    /// <summary>
    /// Snapshot of Hp taken once, after the equipment stats are loaded in Awake. The smoke
    /// thresholds in ShipSmoke are percentages of it.
    /// </summary>
    private int FullHp; //满血量

    [HideInInspector]
    public Animator JXobj; //教学特效动画
    [HideInInspector]
    public GameObject TaskDes; //任务动态飘字

    [HideInInspector]
    public BulletType curbullettype; //当前转换头的武器类型 改变武器音效 和颜色

    /// <summary>
    /// Update compares this with curbullettype to detect entering a cannon zone. On a change it
    /// starts BulltFlash and resets CXP_t.
    /// </summary>
    private BulletType lastbullettype; //当前转换头的武器类型;

    /// <summary>
    /// Update shrinks and restores this collider while Joystick1Button2 is held.
    /// </summary>
    private BoxCollider myattackbox; //自身碰撞器

    /// <summary>
    /// Root of the rig spawned by ChangeDeviceInit. It stays null outside war state and for device
    /// types that do not assign it. Die uses it without a null check.
    /// </summary>
    private Transform VRCamareTransform; //玩家角色相机


    AudioClip ac_die;
    AudioClip ac_shiphit; //船被撞音效
    AudioClip ac_jackdie;
    AudioClip ac_jackHit; //角色被撞音效

    #region 四种技能锁定时间
    /// <summary>
    /// 四种技能锁定时间
    /// </summary>
    public bool CSP_ready;//打开大招准备
    /// <summary>
    /// These countdowns hold seconds remaining. A weapon may fire only when its value is zero or
    /// below.
    /// </summary>
    float cxptime_left;//左加农炮
    float cxptime_right;//右加农炮
    float ldtime;//星光炮
    float hyttime;//火羽筒
    float pjptime_left;//漂积炮 左
    float pjptime_right;//漂积炮 右
    float csptime;
    #endregion


    #region 攻击类型
    /// <summary>
    /// 攻击类型
    /// </summary>
    Vector3 myvec;//自身位置
    Vector3 targetvec;//目标位置
    float distance;//距离
    float angle0;
    float front;//前方变化值
    float rightleft;//平行变化值
    Vector3 targetDir0;//目标向量

    public Transform CXP_range_R;//加农炮 VR角度提示
    public Transform CXP_range_L;
    public Transform HYT_range;//火箭筒 VR角度提示
    public GameObject CSP_CDeffect;//CSPcd完成之后的特效
    /// <summary>
    /// Set from ButtonCD at the end of Awake.
    /// </summary>
    float btime;//按钮防抖cd

    bool onetime; //防抖控制
    /// <summary>
    /// Set true by the fire methods while an aim input (Joystick1Button4 or a full trigger) is
    /// held. It chooses between an aimed shot and a fixed broadside fallback. Update clears it on
    /// Button4 release or when either trigger axis reads 0.
    /// </summary>
    bool button4; //防抖控制
    /// <summary>
    /// Upper bound on how long CXP_t keeps accumulating while the cannon is aimed.
    /// </summary>
    public float CXP_offsettime; //发射炮时以 水平 45 方便发射时长
    /// <summary>
    /// Seconds spent aiming since the last switch into a cannon zone. It drives the Lerps that
    /// narrow the muzzle spread and the indicator width.
    /// </summary>
    float CXP_t;
    public LayerMask rayMask_PJP;//漂积炮 射线 范围层
    #endregion

    Transform PickUpPoint; // 采集
    /// <summary>
    /// Compared against 3 when the Gear VR Fire1 button is released, to decide whether
    /// CSP_AttackFire receives true.
    /// </summary>
    float GearVR_FireTime;//三星gear vr ctox 按键打炮计数器
    UnityEvent FlashEvent;

    #region 船行动-生命-动画-被击等

    #region 射线提示范围
    /// <summary>
    /// Three smoke stages indexed 0 to 2. Awake hides each one and ShipSmoke indexes all three, so
    /// every slot must be filled in the inspector.
    /// </summary>
    public Transform[] Smokes = new Transform[3];
    #endregion

    #region 范围伤害列表
    /// <summary>
    /// Direct children of the HYT range transform, collected in Awake. They are passed to Fire_HYT
    /// as the impact points.
    /// </summary>
    public List<Transform> HYT_range_points = new List<Transform>();
    /// <summary>
    /// First child of each entry in HYT_range_points. These are shown while HYT is aimed and hidden
    /// by HideAllRange.
    /// </summary>
    public List<Transform> HYT_range_show = new List<Transform>();

    #endregion
    #endregion

    public float ButtonCD = 0.5f; //按钮防抖cd

    public PlayerBattle_ship() {
    }

    //初始化
    public override void Awake() {

        // Runs first so base-class setup is done before this class reads components and overwrites
        // equipment fields.
        base.Awake();

        // A missing resource makes the `as` cast yield null, and PlayOneShot later receives that
        // clip.
        ac_die = Resources.Load("Audios/Ship/ShipBomb_04") as AudioClip;
        ac_shiphit = Resources.Load("Audios/Ship/ShipHit") as AudioClip;

        //角色被击中

        ac_jackHit = Resources.Load("Audios/FPS/Yell_DZ_Att_02") as AudioClip;

        //角色死亡
        ac_jackdie = Resources.Load("Audios/FPS/jackdie") as AudioClip;


        //全局船类型
        StateManager.instance.myship = transform;

        //脚本
        movescript = GetComponent<PlayerShipMove>();

        //相机
        if (StateManager.instance.gamestate == GameState.War) {
            // A camera rig is spawned only in war state. Outside war, VRCamareTransform and
            // VRCentertra keep whatever they already hold.
            ChangeDeviceInit(); //切换头显
        }
        myattackbox = GetComponent<BoxCollider>();
        // Holds the same PlayerShipMove component as movescript. Stats and velocity are written
        // through this reference.
        mymove = this.transform.GetComponent<PlayerShipMove>();



        //范围
        Range_R = transform.FindChild("attack FM_CX/Ship_Range_R");
        // FindChild returns null for a missing path, and the SetActive calls below would then
        // throw. The ship prefab must contain all four range objects.
        Range_L = transform.FindChild("attack FM_CX/Ship_Range_L");
        Range_S = transform.FindChild("attack FM_CSP/Ship_Range_S"); 
        Range_PJP = transform.FindChild("PJP_range");

        // All indicators start hidden. The aim code re-enables only the one that matches the
        // current weapon and head pitch.
        Range_PJP.gameObject.SetActive(false);
        Range_R.gameObject.SetActive(false);
        Range_L.gameObject.SetActive(false);
        Range_S.gameObject.SetActive(false);

        // The three player branches share the same point lookups. Player and PlayerShipWar then
        // load saved equipment, while PlayerTemplete uses fixed ids.
        if (playertype == PlayerType.Player) {
            myship = transform; //当前为自身
            StateManager.instance.myship = myship;

            //自身点标

            Ship_CT_Point = transform.FindChild("Ship_1_box/Ship_CT");
            Ship_CF_Point = transform.FindChild("Ship_1_box/Ship_CF");
            Ship_CXP_Point = transform.FindChild("Ship_1_box/Ship_CXP");
            Ship_CSP_Point = transform.FindChild("Ship_1_box/Ship_CSP");


            //加农炮范围特效

            CXP_range_L = transform.FindChild("attack FM_CX/Props_Thearrowattack_CXP_L");
            CXP_range_R = transform.FindChild("attack FM_CX/Props_Thearrowattack_CXP_R");
            CXP_range_L.gameObject.SetActive(false);
            CXP_range_R.gameObject.SetActive(false);

            ///CameraFollow
            if (null != VRCamareTransform) {
                // Offsets the rig relative to the ship when it exists.
                VRCamareTransform.localPosition = new Vector3(0, 0.674f, -0.929f);
            }
            HYT_range = transform.FindChild("Ship_1_box/Ship_HYT/Props_huoyaotong_range");
            // Each direct child of the HYT range becomes an impact point, and its first child is
            // that point's indicator. Every child therefore needs at least one child of its own.
            foreach (Transform trs in HYT_range) {
                HYT_range_points.Add(trs);
                HYT_range_show.Add(trs.GetChild(0));
                trs.GetChild(0).gameObject.SetActive(false);
            }


            // Init applies the saved equipment ids through the Change methods. RefleshAttribute
            // then copies stat values from LocalData, so the stats read later reflect the saved
            // ids.
            Init();
            RefleshAttribute();

            // Sets the CSP countdown to its full cooldown, so the special attack cannot fire at
            // the very start.
            csptime = CSP_CDtime;
        }else if(playertype == PlayerType.PlayerTemplete) {//template玩家

            myship = transform; //当前为自身
            StateManager.instance.myship = myship;

            //自身点标

            Ship_CT_Point = transform.FindChild("Ship_1_box/Ship_CT");
            Ship_CF_Point = transform.FindChild("Ship_1_box/Ship_CF");
            Ship_CXP_Point = transform.FindChild("Ship_1_box/Ship_CXP");
            Ship_CSP_Point = transform.FindChild("Ship_1_box/Ship_CSP");


            //加农炮范围特效

            CXP_range_L = transform.FindChild("attack FM_CX/Props_Thearrowattack_CXP_L");
            CXP_range_R = transform.FindChild("attack FM_CX/Props_Thearrowattack_CXP_R");
            CXP_range_L.gameObject.SetActive(false);
            CXP_range_R.gameObject.SetActive(false);
            if (null != VRCamareTransform) {
                VRCamareTransform.localPosition = new Vector3(0, 0.674f, -0.929f);
            }

            HYT_range = transform.FindChild("Ship_1_box/Ship_HYT/Props_huoyaotong_range");
            foreach(Transform trs in HYT_range) {
                HYT_range_points.Add(trs);
                HYT_range_show.Add(trs.GetChild(0));
                trs.GetChild(0).gameObject.SetActive(false);
            }


            // Fixed template ids replace the saved ones. ChangeCXP is a coroutine, so it must be
            // started rather than called.
            ChangeCT(4000, false);
            ChangeCF(5000, false);
            StartCoroutine(ChangeCXP(3000, false));
            ChangeZP(11000, false);

            //自身属性

            //加农
            EquitTemplete et = LocalData.EquitTempleteDataArray[3000];
            // The cannon stats for template id 3000 are copied directly. int.Parse throws if that
            // entry's AttackDistance is not a plain integer.
            Attack_CXP = et.AttackNomal;
            CXP_CDtime = et.CD;
            attackdistance_CXP = int.Parse(et.AttackDistance);
            fireforce_CXP = et.FireForce;
            BulletName_cxp = et.BulletName;
            BulleteffectName_cxp = et.BulleteffectName;

            //船体
            EquitTemplete et1 = LocalData.EquitTempleteDataArray[5000];
            // Movement stats are written only when the PlayerShipMove component exists.
            if (null != mymove) {
                mymove.MoveSpeed = et1.Speedmove;
                mymove.MoveAddSpeed = et1.Speedadd;
                mymove.RotateAddSpeed = et1.Rotateadd;
            }

            //炸弹
            EquitTemplete et3 = LocalData.EquitTempleteDataArray[11000];
            Attack_ZP = et3.AttackNomal;
            attackdistance_ZP = int.Parse(et3.AttackDistance);
            fireforce_ZP = et3.FireForce;
            BulletName_ZP = et3.BulletName;
            BulleteffectName_ZP = et3.BulleteffectName;

            //船体装备
            EquitTemplete et4 = LocalData.EquitTempleteDataArray[4000];
            // Hp and defense come from hull entry 4000. FullHp is taken from this value below.
            Hp = et4.Hp;
            defense = et4.DefenseNomal;
        }else if (playertype == PlayerType.PlayerShipWar) {

            myship = transform; //当前为自身
            StateManager.instance.myship = myship;

            //自身点标

            Ship_CT_Point = transform.FindChild("Ship_1_box/Ship_CT");
            Ship_CF_Point = transform.FindChild("Ship_1_box/Ship_CF");
            Ship_CXP_Point = transform.FindChild("Ship_1_box/Ship_CXP");
            Ship_CSP_Point = transform.FindChild("Ship_1_box/Ship_CSP");
            // Only this branch looks up the HYT launch point.
            Ship_HYT_Point = transform.FindChild("Ship_1_box/Ship_HYT");

            //加农炮范围特效

            CXP_range_L = transform.FindChild("attack FM_CX/Props_Thearrowattack_CXP_L");
            CXP_range_R = transform.FindChild("attack FM_CX/Props_Thearrowattack_CXP_R");
            CXP_range_L.gameObject.SetActive(false);
            CXP_range_R.gameObject.SetActive(false);

            HYT_range = transform.FindChild("Ship_1_box/Ship_HYT/Props_huoyaotong_range");
            foreach (Transform trs in HYT_range) {
                HYT_range_points.Add(trs);
                HYT_range_show.Add(trs.GetChild(0));
                trs.GetChild(0).gameObject.SetActive(false);
            }

            Init();
            RefleshAttribute();
            csptime = CSP_CDtime;
        }
        // Must run after every branch has set Hp, because ShipSmoke percentages depend on it.
        FullHp = Hp;

        //烟雾控制
        for (int i = 0; i < Smokes.Length; i++) {
            Smokes[i].gameObject.SetActive(false);
        }

        //教学获取时间判定
        if (PlayerPrefs.GetInt("teachingfire",0) < 2) {

            // Both branches hide the teaching animation object, so the stored teachingfire value
            // does not change the result here.
            if (null != JXobj) {
                JXobj.gameObject.SetActive(false);
            }
        } else {
            if (null != JXobj) {
                JXobj.gameObject.SetActive(false);
            }
        }
        // Copies ButtonCD into btime.
        btime = ButtonCD; //防抖cd
    }

    /// <summary>
    /// Instantiates the camera-rig prefab for StateManager's device type. It sets VRCamareTransform
    /// to the rig root and VRCentertra to the head transform that all aiming reads.
    /// </summary>
    void ChangeDeviceInit() {
        GameObject cameraRig = null;
        switch (StateManager.instance.devicetype) {
            case DeviceType.Oculus:
                cameraRig = ((GameObject)Instantiate(Resources.Load("DeviceCamera/Oculus/OVRCameraRigShip")));
                VRCamareTransform = cameraRig.transform;
                VRCentertra = VRCamareTransform.FindChild("TrackingSpace/CenterEyeAnchor");
                break;
            // This case instantiates a rig but assigns neither VRCamareTransform nor VRCentertra.
            case DeviceType.DayDream:
                cameraRig = ((GameObject)Instantiate(Resources.Load("DeviceCamera/DayDreamCamera")));
                break;
            case DeviceType.AntVr:
                cameraRig = ((GameObject)Instantiate(Resources.Load("DeviceCamera/AntVR/AntCameraShip")));
                VRCamareTransform = cameraRig.transform;
                VRCentertra = cameraRig.transform.FindChild("AntCameraTotal");
                break;
            case DeviceType.ThreeGlasses:
                cameraRig = ((GameObject)Instantiate(Resources.Load("DeviceCamera/PrefabSDKs/3Glasses_ship")));
                VRCamareTransform = cameraRig.transform;
                VRCentertra = VRCamareTransform.FindChild("3Glasses");
                break;
            case DeviceType.DpVr:
                cameraRig = ((GameObject)Instantiate(Resources.Load("DeviceCamera/PrefabSDKs/DpnCameraRig_ship")));
                VRCamareTransform = cameraRig.transform;
                VRCentertra = VRCamareTransform.FindChild("TrackingSpace/CenterEyeAnchor");
                break;
            case DeviceType.Idealens:
                cameraRig = ((GameObject)Instantiate(Resources.Load("DeviceCamera/PrefabSDKs/IdealensCamera_ship")));
                VRCamareTransform = cameraRig.transform;
                VRCentertra = VRCamareTransform.FindChild("Anchor");
                break;
            case DeviceType.PicoVR:
                cameraRig = ((GameObject)Instantiate(Resources.Load("DeviceCamera/PrefabSDKs/PicoVR_ship")));
                VRCamareTransform = cameraRig.transform;
                VRCentertra = VRCamareTransform.FindChild("Head");
                break;
            case DeviceType.GVR:
                cameraRig = ((GameObject)Instantiate(Resources.Load("DeviceCamera/PrefabSDKs/Gvr_ship")));
                VRCamareTransform = cameraRig.transform;
                VRCentertra = VRCamareTransform.FindChild("Head");
                break;
            default:
                break;
        }
        // An unlisted device type leaves cameraRig null. A message is printed and the method
        // returns before any parenting.
        if (cameraRig == null) {
            print("没有找到像机");
            return;
        }
        // Parents the rig to the ship and zeroes its local pose, so the view rides with the hull.
        cameraRig.transform.parent = transform;
        cameraRig.transform.localPosition = Vector3.zero;
        cameraRig.transform.localEulerAngles = Vector3.zero;
    }

    void Start() {
        // Seamen are set up for every playertype before the war-only timer logic.
        InitSeaMan();

        if (StateManager.instance.gamestate == GameState.War) {

            // Seconds left in the round, from the scene data returned by GetSceneIdData(-1).
            timer = GameSceneManager.GetInstance().GetSceneIdData(-1).Countdown;
            // A countdown of 0 means the round has no timer. The text is cleared and any scheduled
            // CountDown is cancelled.
            if(timer == 0) {
                timerTextMesh.text = string.Empty;
                CancelInvoke("CountDown");
            } else {
                // Calls CountDown immediately and then once per second until StopCountDown cancels
                // it.
                InvokeRepeating("CountDown", 0, 1);
            }
        }
    }

    //初始化 装备属性
    public override void Init() {
        //船体
        ChangeCT(PlayerPrefs.GetInt("Player_CT", 4001), true);

        // 马达
        ChangeCF(PlayerPrefs.GetInt("Player_CF", 5001), true);


        //加农炮
        StartCoroutine(ChangeCXP(PlayerPrefs.GetInt("Player_CXP", 3001), true));

        //炸弹
        ChangeZP(PlayerPrefs.GetInt("Player_ZP", 11001), true);


        //粒子炮
        if (PlayerPrefs.GetInt("Player_LD") != 0) {
            // The LD, PJP and CSP slots are applied only when a non-zero id is saved, since GetInt
            // returns 0 for a missing key.
            ChangeLD(PlayerPrefs.GetInt("Player_LD"), true);
        }


        //播延炮
        if (PlayerPrefs.GetInt("Player_PJP") != 0) {
            StartCoroutine(ChangePJP(PlayerPrefs.GetInt("Player_PJP"), true));
        }

        //臭雾炮

        if (PlayerPrefs.GetInt("Player_CSP") != 0) {
            ChangeCSP(PlayerPrefs.GetInt("Player_CSP"), true);
        }

    }
    //更换海员助手
    public void InitSeaMan() {
        // The seamen string "0" means none are assigned.
        if(GameSceneManager.GetInstance().GetSceneIdData(-1).Seamans == "0") {
            return;
        }
        // Splits a semicolon-separated id list and equips each id in order; for example "3;7"
        // equips 3 and then 7. An empty segment, such as one left by a trailing semicolon, makes
        // int.Parse throw.
        string[] SeaMan = GameSceneManager.GetInstance().GetSceneIdData(-1).Seamans.Split(';');
        for (int i = 0; i < SeaMan.Length; i++) {
            ChangeSeaMan(int.Parse(SeaMan[i]));
        }
    }
    #region 船-转换头 转换补偿
    /// <summary>
    /// While button 0 or Gear VR fire is pressed, selects the focus object nearest the gaze and
    /// starts its RayScale. The object is stored in PickUpPoint so that the release can stop the
    /// same one.
    /// </summary>
    void PickUpInSea() { //采集器
        if (Input.GetKeyDown(KeyCode.JoystickButton0) || JoystickManager.GearVR_Fire_Down) {
            if (null != ReturnCurPoint()) {
                PickUpPoint = ReturnCurPoint();
                PickUpPoint.GetComponent<RayFocus>().RayScale();
            }

        }
        // Release is read from JoystickButton0 or the Fire1 button. PickUpPoint is cleared so the
        // next press selects afresh.
        if (Input.GetKeyUp(KeyCode.JoystickButton0) || Input.GetButtonUp("Fire1")) {
            if (null != PickUpPoint) {
                PickUpPoint.GetComponent<RayFocus>().RayScaleStop();
                PickUpPoint = null;
            }

        }
    }
    void PJP_Attack() {
        // A local yaw above 180 means the head faces the left half, so the left launcher is used:
        // yaw 300 picks left and yaw 90 picks right. Aiming needs Joystick1Button1 held and that
        // side's countdown at zero or below. Firing also needs Joystick1Button5 pressed this
        // frame.
        if (VRCentertra.transform.localEulerAngles.y > 180) {//漂积炮 左  时间 cd 为零 射击 小于180 度 看右枪
            if (pjptime_left <= 0 &&(null != PJP_mesh_Left ) && Input.GetKey(KeyCode.Joystick1Button1)) {
                PJP_AttackFire(PJP_mesh_Left_B, PJP_mesh_Left_C, 0, Input.GetKeyDown(KeyCode.Joystick1Button5));
            }
        } else {
            if (pjptime_right <= 0 && ( null != PJP_mesh_Right ) && Input.GetKey(KeyCode.Joystick1Button1)) {
                PJP_AttackFire(PJP_mesh_Right_B, PJP_mesh_Right_C, 1, Input.GetKeyDown(KeyCode.Joystick1Button5));
            }
        }
    }
    void PJP_AttackFire(GameObject pjpB, GameObject pjpC, int type, bool fire) {
        Vector3 targetDir0 = VRCentertra.TransformDirection(Vector3.forward) * attackdistance_PJP;
        RaycastHit hitInfo;
        // Casts from the head along its forward direction, up to 500 units, against rayMask_PJP.
        Ray ray = new Ray(VRCentertra.position, VRCentertra.forward);
        if (Physics.Raycast(ray, out hitInfo, 500, rayMask_PJP)) {
            // Only hits tagged "ground" place the marker. A hit on any other masked collider shows
            // nothing and fires nothing this frame.
            if (hitInfo.collider.gameObject.tag == "ground") {
                // Inside range, the marker sits on the hit point at height 0.3 and the launcher
                // base turns to head yaw. Beyond range, the marker is clamped to the point
                // attackdistance_PJP along the head's forward direction.
                if (Vector3.Distance(hitInfo.point, transform.position) < attackdistance_PJP)//未超过最远距离
                {
                    Range_PJP.gameObject.SetActive(true);
                    Range_PJP.position = new Vector3(hitInfo.point.x, 0.3f, hitInfo.point.z);
                    pjpB.transform.localEulerAngles = new Vector3(0, VRCentertra.localEulerAngles.y, 0);
                    if (fire) {
                        // The shell starts 50 units above the marker. Type 0 resets the left
                        // countdown and type 1 the right one.
                        StartCoroutine(Fire_PJP(Range_PJP.position + Vector3.up * 50, pjpC.transform));
                        if (type == 0) {
                            pjptime_left = PJP_CDtime;
                        }else if (type == 1) {
                            pjptime_right = PJP_CDtime;
                        }
                        
                        HideAllRange();
                    }
                } else {//超过最远距离
                    Range_PJP.gameObject.SetActive(true);
                    Vector3 maxRangePoint = VRCentertra.transform.position + VRCentertra.transform.forward * attackdistance_PJP;
                    Range_PJP.position = new Vector3(maxRangePoint.x, angle0, maxRangePoint.z);
                    if (fire) {
                        StartCoroutine(Fire_PJP(Range_PJP.position + Vector3.up * 50, pjpC.transform));
                        if (type == 0) {
                            pjptime_left = PJP_CDtime;
                        } else if (type == 1) {
                            pjptime_right = PJP_CDtime;
                        }
                        HideAllRange();
                    }
                }
            }
        } else {//射线穿过地面
            Range_PJP.gameObject.SetActive(true);
            Vector3 maxRangePoint = VRCentertra.transform.position + VRCentertra.transform.forward * attackdistance_PJP;
            Range_PJP.position = new Vector3(maxRangePoint.x, angle0, maxRangePoint.z);
            if (fire) {
                StartCoroutine(Fire_PJP(Range_PJP.position + Vector3.up * 50, pjpC.transform));
                if (type == 0) {
                    pjptime_left = PJP_CDtime;
                } else if (type == 1) {
                    pjptime_right = PJP_CDtime;
                }

                HideAllRange();
            }
        }

    }
    /// <summary>
    /// Aims and fires one cannon broadside. Type 1 is the left side and type 2 the right; angle is
    /// the broadside yaw, and bullets are the muzzle transforms. Showrange1 and showrange2 are the
    /// aim inputs. Isnopjp is true while Joystick1Button1 is not held, and fire1 and fire2 are the
    /// fire inputs.
    /// </summary>
    void CXP_AttackFire(float cdtime,int type,bool showrange1,bool showrange2,  bool isnopjp, bool fire1, bool fire2, float angle,Transform cxp_range,List<Transform> bullets) {
        
        if (cdtime <= 0) {
            float temple = 0;
            if (showrange1 || showrange2) {
                button4 = true;
                // Aiming time keeps growing until it reaches CXP_offsettime, which stops the
                // spread and width Lerps at that point.
                if (CXP_t < CXP_offsettime) {
                    CXP_t += Time.deltaTime;
                }
                // (1 - 45/360) * 360 is 315, so the indicator shows for local pitch between 315
                // and 359.99 (head raised up to 45°) or between 0 and 20 (lowered up to 20°).
                // Outside that window it is hidden.
                if (VRCentertra.localEulerAngles.x < 359.99f && VRCentertra.localEulerAngles.x > (1 - 45 / 360f) * 360f ||
                    VRCentertra.localEulerAngles.x > 0f && VRCentertra.localEulerAngles.x < 20) {
                    cxp_range.gameObject.SetActive(true);
                    //发射方向
                    foreach (Transform trs in bullets) {
                        // A muzzle's index comes from the text after the first underscore; "M_3"
                        // gives 3. A name without an underscore throws.
                        int b = int.Parse(trs.name.Split('_')[1]);
                        if (VRCentertra.localEulerAngles.x < 359.99f && VRCentertra.localEulerAngles.x > 350 ||
                            VRCentertra.localEulerAngles.x > 0f && VRCentertra.localEulerAngles.x < 20) {
                            // Between 350 and 20 the muzzles follow head pitch. The yaw spread is
                            // Lerp((Count/2 - b) * 3, 0, CXP_t/3) with integer division: for 5
                            // muzzles, b = 0 starts at 6° off centre and closes to 0 at CXP_t = 3.
                            trs.localEulerAngles = new Vector3(VRCentertra.localEulerAngles.x, angle + Mathf.Lerp((bullets.Count / 2 - b) * 3, 0.0f, CXP_t / 3), trs.localEulerAngles.z);
                        } else {
                            // Between 315 and 350 the muzzle pitch is held at 350. The spread
                            // closes toward (Count/2 - b)/3, which is also integer division.
                            trs.localEulerAngles = new Vector3(350, angle + Mathf.Lerp((bullets.Count / 2 - b) * 3, (bullets.Count / 2 - b) / 3, CXP_t / 3), trs.localEulerAngles.z);
                        }
                    }

                    // With pitch below 20 the indicator lies flat. Its length comes from the
                    // zero-elevation projectile range, floored at 10 and divided by 10, and its
                    // width narrows from 10 to 4 over CXP_t/5.
                    if (VRCentertra.localEulerAngles.x < 20) {
                        cxp_range.localEulerAngles = new Vector3(0, angle, cxp_range.localEulerAngles.z);
                        float temple1 = Utils.ProjectileRange(fireforce_CXP, 0) < 10 ? 10 : Utils.ProjectileRange(fireforce_CXP, 0);
                        cxp_range.localScale = new Vector3(Mathf.Lerp(10, 4, CXP_t / 5.0f), Utils.ProjectileHeight(fireforce_CXP, 0), temple1 / 10);
                    }
                    // (1 - 20/360) * 360 is 340. Pitch below 20 also passes this test but fails
                    // the 315 check inside, so temple stays 0 for level aim.
                    if (VRCentertra.localEulerAngles.x < (1 - 20f / 360) * 360) {//315-340

                        if (VRCentertra.localEulerAngles.x > (1 - 45 / 360f) * 360) {
                            cxp_range.localEulerAngles = new Vector3(0, angle, cxp_range.localEulerAngles.z);
                            cxp_range.localScale = new Vector3(Mathf.Lerp(10, 4, CXP_t / 5f), Utils.ProjectileHeight(fireforce_CXP, 20), Utils.ProjectileRange(fireforce_CXP, 20) / 10);
                            // Between 315 and 340 the shot uses a fixed 20° elevation.
                            temple = 20;
                        }
                    } else if (VRCentertra.localEulerAngles.x > 340f) {//340-360

                        // Between 340 and 360 the elevation is 360 minus pitch, so pitch 350 gives
                        // 10°. The range is floored at 10 as in the level case.
                        float temple1 = Utils.ProjectileRange(fireforce_CXP, 360 - VRCentertra.localEulerAngles.x) < 10 ? 10 : Utils.ProjectileRange(fireforce_CXP, 360 - VRCentertra.localEulerAngles.x);
                        cxp_range.localEulerAngles = new Vector3(0, angle, cxp_range.localEulerAngles.z);
                        cxp_range.localScale = new Vector3(Mathf.Lerp(10, 4, CXP_t / 5f), Utils.ProjectileHeight(fireforce_CXP, 360 - VRCentertra.localEulerAngles.x), temple1 / 10);
                        temple = 360 - VRCentertra.localEulerAngles.x;
                    }
                } else {
                    cxp_range.gameObject.SetActive(false);
                }
            }
            // Cannon fire is blocked while Joystick1Button1 is held, because that button drives
            // PJP.
            if (isnopjp) {
                if (fire1 || fire2) {
                    // With aim held, Fire_CXP mode 0 uses the computed elevation. Without aim, the
                    // muzzles are set level at yaw 280 (left) or 80 (right) plus (5 - b) * 3, so b
                    // = 0 on the left gives 295, and mode 1 fires at 4°.
                    if (button4) {

                        StartCoroutine(Fire_CXP(type, 0, temple));

                        if (type == 1) {
                            CXP_Left_CDui.gameObject.SetActive(false);
                            cxptime_left = CXP_CDtime;
                        } else if (type == 2) {
                            CXP_Right_CDui.gameObject.SetActive(false);
                            cxptime_right = CXP_CDtime;
                        }

                    } else {
                        foreach (Transform trs in bullets) {
                            int b = int.Parse(trs.name.Split('_')[1]);
                            if (type == 1) {
                                trs.localEulerAngles = new Vector3(0, 280 + (5 - b) * 3, trs.localEulerAngles.z);
                            } else if (type == 2) {
                                trs.localEulerAngles = new Vector3(0, 80 + (5 - b) * 3, trs.localEulerAngles.z);
                            }

                        }
                        StartCoroutine(Fire_CXP(type, 1, 4f));

                        if (type == 1) {
                            CXP_Left_CDui.gameObject.SetActive(false);
                            cxptime_left = CXP_CDtime;
                        } else if (type == 2) {
                            CXP_Right_CDui.gameObject.SetActive(false);
                            cxptime_right = CXP_CDtime;
                        }
                    }
                    // Hides every indicator after a shot. The side's cooldown was set just above.
                    HideAllRange();
                }
            }
        }
    }

    /// <summary>
    /// Aims and fires the LD weapon. Type 0 follows head yaw, type 1 fixes the indicator yaw at
    /// 345, and type 2 fixes it at 15. It needs ldtime at zero or below and an equipped LD_mesh.
    /// </summary>
    void Ld_AttackFire(int type, bool showrange1, bool showrange2, bool isnopjp, bool fire1, bool fire2) {

        if (ldtime <= 0 && (null != LD_mesh)) {
            float temple = 0;
            if (showrange1 || showrange2) {
                button4 = true;
                if (VRCentertra.localEulerAngles.x < 359.99f && VRCentertra.localEulerAngles.x > (1 - 45 / 360f) * 360f ||
                    VRCentertra.localEulerAngles.x > 0f && VRCentertra.localEulerAngles.x < 20) {
                    Ld_range.gameObject.SetActive(true);

                    // Below 20° pitch the indicator is a flat, thin shape. For type 0 its yaw is
                    // not changed in this case.
                    if (VRCentertra.localEulerAngles.x < 20) { //小于 20
                        Ld_range.localScale = new Vector3(1, 0.1f, 0.1f);
                        if (type == 1) {
                            Vector3 tt = Ld_range.localEulerAngles;
                            tt.y = 360 - 15;
                            Ld_range.localEulerAngles = tt;
                        } else if (type == 2) {
                            Vector3 tt = Ld_range.localEulerAngles;
                            tt.y = 15;
                            Ld_range.localEulerAngles = tt;
                        }
                    } else {

                        if (VRCentertra.localEulerAngles.x < (1 - 20f / 360) * 360) {//315-340
                            if (VRCentertra.localEulerAngles.x > (1 - 45 / 360f) * 360) {
                                temple = 20;
                                // Treats attackdistance_LD as launch speed v with g = 9.81. Length
                                // is the peak height v²sin²θ / (2g) and Width is the range
                                // v²·sin2θ / g. For v = 30 at 20°, this gives about 5.4 and 59.
                                float length = Mathf.Pow(attackdistance_LD * Mathf.Sin(temple * Mathf.Deg2Rad), 2) / 19.62f;
                                float Width = Mathf.Pow(attackdistance_LD, 2.0f) * Mathf.Sin(2.0f * temple * Mathf.Deg2Rad) / 9.81f;
                                Vector3 tt = Ld_range.localEulerAngles;
                                if (type == 0) {
                                    tt.y = VRCentertra.localEulerAngles.y;
                                } else if (type == 1) {
                                    tt.y = 360 - 15;
                                } else if (type == 2) {
                                    tt.y = 15;
                                }
                                Ld_range.localEulerAngles = tt;
                                // The y scale is the peak height divided by 1.2, and the z scale
                                // is the range.
                                Ld_range.localScale = new Vector3(1, length / 1.2f, Width);
                            }
                        }
                        else {//340-360
                            // Between 340 and 359.99 the elevation is 360 minus pitch, using the
                            // same height and range formulas.
                            temple = 360 - VRCentertra.localEulerAngles.x;
                            float length = Mathf.Pow(attackdistance_LD * Mathf.Sin(temple * Mathf.Deg2Rad), 2) / 19.62f;
                            float Width = Mathf.Pow(attackdistance_LD, 2.0f) * Mathf.Sin(2.0f * temple * Mathf.Deg2Rad) / 9.81f;
                            Vector3 tt = Ld_range.localEulerAngles;
                            if (type == 0) {
                                tt.y = VRCentertra.localEulerAngles.y;
                            } else if (type == 1) {
                                tt.y = 360 - 15;
                            } else if (type == 2) {
                                tt.y = 15;
                            }
                            Ld_range.localEulerAngles = tt;
                            Ld_range.localScale = new Vector3(1, length / 1.2f, Width);
                        }


                    }
                }
            }
            if(isnopjp) {
                if (fire1 || fire2) {
                    // An aimed shot fires along the indicator at the computed elevation. Otherwise
                    // the LD mesh is reset, UpPower_LD is set to 250, and the shot fires along the
                    // mesh at 15°.
                    if (button4) {
                        StartCoroutine(Fire_LD(0, LD_mesh_point.transform, Ld_range, temple));
                    } else {
                        LD_mesh.transform.localEulerAngles = Vector3.zero;
                        UpPower_LD = 250;
                        StartCoroutine(Fire_LD(0, LD_mesh_point.transform, LD_mesh.transform, 15));
                    }

                    ldtime = LD_CDtime;
                    HideAllRange();
                }
            }
            
        }
    }

    /// <summary>
    /// 大招开炮
    /// </summary>
    void CSP_AttackFire(bool fire1) {
        // Fires only when the input is true and the countdown has reached zero. The coroutine is
        // started by name with argument 0, and the countdown then restarts from CSP_CDtime.
        if (fire1 && csptime <= 0) { //条件
            StartCoroutine("Fire_CSP", 0);
            csptime = CSP_CDtime;
        }
    }

    #endregion 船-转换头 转换补偿


    //时时启动状态
    void Update() {

        // Indicators are hidden first every frame, so one shows only if this frame's aim code
        // re-enables it. Pickup and PJP run before the yaw switch whatever weapon is selected.
        if (StateManager.instance.gamestate == GameState.War && playertype == PlayerType.PlayerShipWar || playertype == PlayerType.PlayerTemplete) {

            //射线变换
            HideAllRange();
            //海底采集
            PickUpInSea();
            PJP_Attack();

            // The head's local yaw chooses the weapon zone, for example a left or right cannon,
            // HYT or LD.
            curbullettype = Utils.ReturnEquitType(VRCentertra.localEulerAngles.y);
            print(curbullettype);
            switch (curbullettype) {
                case BulletType.CXP_Left:
                    // Entering a cannon zone restarts the spread timer and resets that side's
                    // indicator scale. lastbullettype changes only in the four cannon cases, so
                    // leaving for another weapon and returning to the same side is not counted as
                    // a change.
                    if (curbullettype != lastbullettype) {
                        StartCoroutine(BulltFlash(curbullettype));

                        CXP_t = 0;
                        CXP_range_L.localScale = new Vector3(10, VRCentertra.localEulerAngles.x / 3f, fireforce_CXP);

                        lastbullettype = curbullettype;

                    }
                    // Amplifies head turn by 1.5 around 315 and clamps it at 225. Yaw 270 gives
                    // 247.5, while yaw 240 gives 202.5, which is clamped to 225.
                    float angle1 = 315 - (315 - VRCentertra.localEulerAngles.y) * 1.5f > 225 ? 315 - (315 - VRCentertra.localEulerAngles.y) * 1.5f : 225;
                    // Argument order: left countdown, type 1, Button4 or LT as aim, Button1 not
                    // held, Button5 pressed or RT as fire, the amplified yaw, the left indicator
                    // and the left muzzles.
                    CXP_AttackFire(cxptime_left, 1, Input.GetKey(KeyCode.Joystick1Button4), Input.GetAxis("XboxLT") == 1, !Input.GetKey(KeyCode.Joystick1Button1), Input.GetKeyDown(KeyCode.Joystick1Button5), Input.GetAxis("XboxRT") == 1, angle1, CXP_range_L, CXP_L);
                    break;
                case BulletType.CXP_Left_Empty:
                    if (curbullettype != lastbullettype) {
                        StartCoroutine(BulltFlash(curbullettype));
                        CXP_t = 0;
                        CXP_range_L.localScale = new Vector3(10, VRCentertra.localEulerAngles.x / 3f, fireforce_CXP);

                        lastbullettype = curbullettype;
                    }
                    // The empty-zone variant fires a fixed broadside yaw of 315 instead of
                    // following the head.
                    CXP_AttackFire(cxptime_left, 1, Input.GetKey(KeyCode.Joystick1Button4), Input.GetAxis("XboxLT") == 1, !Input.GetKey(KeyCode.Joystick1Button1), Input.GetKeyDown(KeyCode.Joystick1Button5), Input.GetAxis("XboxRT") == 1, 315, CXP_range_L, CXP_L);
                    break;
                case BulletType.CXP_Right:
                    if (curbullettype != lastbullettype) {
                        StartCoroutine(BulltFlash(curbullettype));

                        CXP_t = 0;
                        CXP_range_R.localScale = new Vector3(10, VRCentertra.localEulerAngles.x / 3f, fireforce_CXP);
                        lastbullettype = curbullettype;
                    }
                    // Mirrors the left-side formula around 45 and clamps it at 135. Yaw 90 gives
                    // 112.5, while yaw 120 gives 157.5, which is clamped to 135.
                    float angle2 = 45 + (VRCentertra.localEulerAngles.y - 45) * 1.5f < 135 ? 45 + (VRCentertra.localEulerAngles.y - 45) * 1.5f : 135;
                    CXP_AttackFire(cxptime_right, 2, Input.GetKey(KeyCode.Joystick1Button4), Input.GetAxis("XboxLT") == 1, !Input.GetKey(KeyCode.Joystick1Button1), Input.GetKeyDown(KeyCode.Joystick1Button5), Input.GetAxis("XboxRT") == 1, angle2, CXP_range_R, CXP_R);

                    
                    break;
                case BulletType.CXP_Right_Empty:
                    if (curbullettype != lastbullettype) {
                        StartCoroutine(BulltFlash(curbullettype));

                        CXP_t = 0;
                        CXP_range_R.localScale = new Vector3(10, VRCentertra.localEulerAngles.x / 3f, fireforce_CXP);
                        lastbullettype = curbullettype;
                    }
                    CXP_AttackFire(cxptime_right, 2, Input.GetKey(KeyCode.Joystick1Button4), Input.GetAxis("XboxLT") == 1, !Input.GetKey(KeyCode.Joystick1Button1), Input.GetKeyDown(KeyCode.Joystick1Button5), Input.GetAxis("XboxRT") == 1, 45, CXP_range_R, CXP_R);
                    break;
                // Looking at the CSP zone does nothing here. CSP is fired from the war block
                // below.
                case BulletType.CSP:
                    break;
                case BulletType.HYT:
                    // HYT needs an equipped HYT id and an expired countdown. While aim is held,
                    // all impact indicators show and the range turns to head yaw.
                    if (HYTid != 0 && hyttime <= 0) {
                        if (Input.GetKey(KeyCode.Joystick1Button4) || Input.GetAxis("XboxRT") == 1) {
                            button4 = true;
                            foreach (Transform trs in HYT_range_show) {
                                trs.gameObject.SetActive(true);
                            }

                            HYT_range.localEulerAngles = new Vector3(HYT_range.localEulerAngles.x, VRCentertra.localEulerAngles.y, HYT_range.localEulerAngles.z);
                            // Fires on a Button5 press while Button1 is not held, then restarts
                            // the HYT countdown and hides the indicators.
                            if (Input.GetKeyDown(KeyCode.Joystick1Button5) && !Input.GetKey(KeyCode.Joystick1Button1)) {
                                if (button4) {
                                    Fire_HYT(Attack_HYT, HYT_range_points);
                                    hyttime = HYT_CDtime;
                                } else {
                                    HYT_range.localEulerAngles = new Vector3(0, 180, 0);
                                    Fire_HYT(Attack_HYT, HYT_range_points);
                                    hyttime = HYT_CDtime;
                                }

                                HideAllRange();
                            }
                        }
                    }
                    break;
                case BulletType.LD:
                    // Type 0 lets the LD indicator follow head yaw. The two empty zones below use
                    // the fixed 345 and 15 yaws.
                    Ld_AttackFire(0,Input.GetKey(KeyCode.Joystick1Button4), Input.GetAxis("XboxLT") == 1,!Input.GetKey(KeyCode.Joystick1Button1), Input.GetKeyDown(KeyCode.Joystick1Button5), Input.GetAxis("XboxRT") == 1);
                    
                    break;
                case BulletType.LD_left_Empty:
                    Ld_AttackFire(1, Input.GetKey(KeyCode.Joystick1Button4), Input.GetAxis("XboxLT") == 1,!Input.GetKey(KeyCode.Joystick1Button1), Input.GetKeyDown(KeyCode.Joystick1Button5), Input.GetAxis("XboxRT") == 1);
                    break;
                case BulletType.LD_right_Empty:
                    Ld_AttackFire(2, Input.GetKey(KeyCode.Joystick1Button4), Input.GetAxis("XboxLT") == 1,!Input.GetKey(KeyCode.Joystick1Button1), Input.GetKeyDown(KeyCode.Joystick1Button5), Input.GetAxis("XboxRT") == 1);
                    break;
                default:
                    break;
            }





        }
        if (StateManager.instance.gamestate == GameState.War) {
            // Releasing Button4 resets both cannon indicators to their range, clears the aim flag
            // and hides everything. Only the left indicator is null-checked, because Awake assigns
            // both sides together.
            if (Input.GetKeyUp(KeyCode.Joystick1Button4)) {
                if (null != CXP_range_L) {
                    CXP_range_L.localScale = new Vector3(10, VRCentertra.localEulerAngles.x / 3f, attackdistance_CXP);
                    CXP_range_R.localScale = new Vector3(10, VRCentertra.localEulerAngles.x / 3f, attackdistance_CXP);
                }
                button4 = false;
                HideAllRange();
            }
            // This runs after the weapon calls, so a flag set this frame is usually cleared again
            // unless both trigger axes are non-zero. The fire methods set it again in the same
            // call where they read it.
            if ((Input.GetAxis("XboxLT") == 0 || Input.GetAxis("XboxRT")== 0) && button4) {//xbox 防抖
                button4 = false;
            }

            // Cooldowns drain by Time.deltaTime, which is scaled, so they run slower while the
            // Button2 slow-motion is active.
            if (hyttime > 0) { //HYT 气雾罐
                hyttime -= Time.deltaTime;
            }

            
            // The left countdown advances only while CXP_mesh and its cooldown UI exist. The fill
            // rises from 0 to 1; with CD 2 and 0.5 s left it is 0.75.
            if (cxptime_left > 0) { //cxp cd
                if (null !=CXP_mesh && null != CXP_Left_CDui) {
                    CXP_Left_CDui.gameObject.SetActive(true);
                    cxptime_left -= Time.deltaTime;
                    CXP_Left_CDui.GetComponent<Image>().fillAmount = 1 - cxptime_left / CXP_CDtime;
                }
            } else {
                if (null != CXP_mesh && null != CXP_Left_CDui) {
                    CXP_Left_CDui.gameObject.SetActive(false);
                }
            }

            // These countdowns keep decrementing while at or above zero, so they can go slightly
            // negative. Firing checks for zero or below.
            if (pjptime_left >= 0) {
                pjptime_left -= Time.deltaTime;
            }

            if (pjptime_right >= 0) {
                pjptime_right -= Time.deltaTime;
            }


            if (cxptime_right > 0) {
                if (null != CXP_mesh && null != CXP_Right_CDui) {
                    CXP_Right_CDui.gameObject.SetActive(true);
                    cxptime_right -= Time.deltaTime;
                    CXP_Right_CDui.GetComponent<Image>().fillAmount = 1 - cxptime_right / CXP_CDtime;
                }
            } else {
                if (null != CXP_mesh && null != CXP_Right_CDui) {
                    CXP_Right_CDui.gameObject.SetActive(false);
                }
            }

            // Same pattern as the cannon: the LD countdown and its fill advance only while LD_mesh
            // and LD_CDui exist.
            if (ldtime > 0) {
                if (null != LD_mesh && null != LD_CDui) {
                    LD_CDui.gameObject.SetActive(true);
                    ldtime -= Time.deltaTime;
                    LD_CDui.GetComponent<Image>().fillAmount = 1 - ldtime / LD_CDtime;
                }
            } else {
                if (null != LD_mesh && null != LD_CDui) {
                    LD_CDui.gameObject.SetActive(false);
                }
            }


            //大招
            if (CSPid != 0 && CSP_CDtime != 0) {
                // While counting down, the ready flag and the ready effect are off. At zero or
                // below, both turn on and stay on until the next CSP shot.
                if (csptime > 0) {
                    CSP_ready = false;
                    csptime -= Time.deltaTime;
                    if (null != CSP_CDeffect) {
                        CSP_CDeffect.SetActive(false);
                    }
                } else {
                    CSP_ready = true;
                    if(null != CSP_CDeffect) {
                        CSP_CDeffect.SetActive(true);
                    }
                }
            }

            // Only PlayerShipWar can fire CSP. The Gear VR Fire1 release passes true only when
            // GearVR_FireTime exceeds 3, and Joystick1Button3 pressed this frame also fires it.
            if(playertype == PlayerType.PlayerShipWar) {
                if (JoystickManager.isGearVR && Input.GetButtonUp("Fire1")) {
                    if (GearVR_FireTime > 3) {
                        CSP_AttackFire(true);
                    } else {
                        CSP_AttackFire(false);
                    }
                    
                }
                CSP_AttackFire(Input.GetKeyDown(KeyCode.Joystick1Button3));
                
            }
            //按键压缩
            if (Input.GetKeyDown(KeyCode.Joystick1Button2)) {
                // Holding Button2 shrinks and lowers the hit box and slows time to 0.3. Release
                // restores the box size and a time scale of 1.
                myattackbox.center = new Vector3(0, 0.5f, 0);
                myattackbox.size = new Vector3(0.5f, 0.5f, 1);
                Time.timeScale = 0.3f;
            }
            if (Input.GetKeyUp(KeyCode.Joystick1Button2)) {

                myattackbox.center = new Vector3(0, 3.4f, 0);
                myattackbox.size = new Vector3(1.5f, 6.5f, 6);
                Time.timeScale = 1;

            }

        }

    }

    /// <summary>
    /// Each helper hides a single range object and assumes it was found in Awake.
    /// </summary>
    void HideRange_Range_S() {
        Range_S.gameObject.SetActive(false);
    }
    void HideRange_Range_L() {
        Range_L.gameObject.SetActive(false);
    }
    void HideRange_Range_R() {
        Range_R.gameObject.SetActive(false);
    }
    /// <summary>
    /// Ld_range is optional and is checked for null. Every other indicator must exist, because this
    /// runs every war frame.
    /// </summary>
    void HideAllRange() {
        Range_L.gameObject.SetActive(false);
        Range_R.gameObject.SetActive(false);
        Range_S.gameObject.SetActive(false);
        if(null != Ld_range) {
            Ld_range.gameObject.SetActive(false);
        }
        CXP_range_L.gameObject.SetActive(false);
        CXP_range_R.gameObject.SetActive(false);
        Range_PJP.gameObject.SetActive(false);
        for (int i = 0; i < HYT_range_show.Count; i++) {
            HYT_range_show[i].gameObject.SetActive(false);
        }

    }

    //武器准星动画
    IEnumerator BulltFlash(BulletType bt) {
        // For the four cannon zones this walks the children of Mesh/L or Mesh/R under CXP_mesh,
        // waits one second and walks them again. All other zones finish at once.
        switch (bt) {

            case BulletType.CXP_Left:
                // A missing Mesh/L or Mesh/R makes FindChild return null, and enumerating null
                // throws. CXP_mesh must therefore have both paths whenever a cannon zone is
                // entered.
                foreach (Transform trs in CXP_mesh.transform.FindChild("Mesh/L")) {
                }

                yield return new WaitForSeconds(1.0f);

                foreach (Transform trs in CXP_mesh.transform.FindChild("Mesh/L")) {
                }
                break;
            case BulletType.CXP_Right:
                foreach (Transform trs in CXP_mesh.transform.FindChild("Mesh/R")) {
                }

                yield return new WaitForSeconds(1.0f);

                foreach (Transform trs in CXP_mesh.transform.FindChild("Mesh/R")) {
                }
                break;
            case BulletType.CXP_Left_Empty:
                foreach (Transform trs in CXP_mesh.transform.FindChild("Mesh/L")) {
                }

                yield return new WaitForSeconds(1.0f);

                foreach (Transform trs in CXP_mesh.transform.FindChild("Mesh/L")) {
                }
                break;
            case BulletType.CXP_Right_Empty:

                foreach (Transform trs in CXP_mesh.transform.FindChild("Mesh/R")) {
                }

                yield return new WaitForSeconds(1.0f);

                foreach (Transform trs in CXP_mesh.transform.FindChild("Mesh/R")) {
                }
                break;
            case BulletType.CSP:
                break;
            case BulletType.HYT:

                break;
            case BulletType.LD:

                break;
            case BulletType.LD_left_Empty:

                break;
            case BulletType.LD_right_Empty:

                break;

            case BulletType.Empty:

                break;

            default:
                break;
        }
    }

    public void RefleshAttribute() {
        // The hull, motor, cannon and CSP entries are always read, with defaults 4100, 5100, 3100
        // and 2100 when nothing is saved. The array is indexed by equipment id, so an id outside
        // its bounds throws.
        EquitTemplete et1 = LocalData.EquitTempleteDataArray[PlayerPrefs.GetInt("Player_CT",4100)];
        Hp = et1.Hp;
        defense = et1.DefenseNomal;

        EquitTemplete et2 = LocalData.EquitTempleteDataArray[PlayerPrefs.GetInt("Player_CF", 5100)];
        if (null != mymove) {
            mymove.MoveSpeed = et2.Speedmove;
            mymove.MoveAddSpeed = et2.Speedadd;
            mymove.RotateAddSpeed = et2.Rotateadd;
        }

        //武器属性更变
        //加农
        EquitTemplete et = LocalData.EquitTempleteDataArray[PlayerPrefs.GetInt("Player_CXP",3100)];
        Attack_CXP = et.AttackNomal;
        CXP_CDtime = et.CD;
        // int.Parse requires the cannon's AttackDistance to be a plain integer.
        attackdistance_CXP = int.Parse(et.AttackDistance);
        fireforce_CXP = et.FireForce;
        BulletName_cxp = et.BulletName;
        BulleteffectName_cxp = et.BulleteffectName;

        //Cb
        EquitTemplete et5 = LocalData.EquitTempleteDataArray[PlayerPrefs.GetInt("Player_CSP",2100)];
        Attack_CSP = et5.AttackNomal;
        attackdistance_CSP = int.Parse(et5.AttackDistance);
        CSP_CDtime = et5.CD;

        //星光炮
        if (PlayerPrefs.GetInt("Player_LD", 0) != 0) {
            EquitTemplete et6 = LocalData.EquitTempleteDataArray[PlayerPrefs.GetInt("Player_LD")];
            Attack_LD = et6.AttackNomal;
            LD_CDtime = et6.CD;
            attackdistance_LD = int.Parse(et6.AttackDistance);
            BulletName_ld = et6.BulletName;
            BulleteffectName_ld = et6.BulleteffectName;
        }

        //火羽筒
        if (PlayerPrefs.GetInt("Player_HYT", 0) != 0) {
            EquitTemplete et3 = LocalData.EquitTempleteDataArray[PlayerPrefs.GetInt("Player_HYT")];
            Attack_HYT = et3.AttackNomal;
            HYT_CDtime = et3.CD;
            BulletName_HYT = et3.BulletName;
            BulleteffectName_HYT = et3.BulleteffectName;
        }

        //漂积炮
        if (PlayerPrefs.GetInt("Player_PJP", 0) != 0) {
            EquitTemplete et4 = LocalData.EquitTempleteDataArray[PlayerPrefs.GetInt("Player_PJP")];
            Attack_PJP = et4.AttackNomal;
            // PJP's AttackDistance holds three comma-separated integers: distance, radius and
            // shell count. "40,5,3" gives distance 40, radius 5 and 3 shells.
            attackdistance_PJP = int.Parse(et4.AttackDistance.Split(',')[0]);
            radius_PJP = int.Parse(et4.AttackDistance.Split(',')[1]);
            bulletnum_PJP = int.Parse(et4.AttackDistance.Split(',')[2]);
            PJP_CDtime = et4.CD;
            BulletName_PJP = et4.BulletName;
            BulleteffectName_PJP = et4.BulleteffectName;
        }

        //炸弹
        if (PlayerPrefs.GetInt("Player_ZP", 0) != 0) {
            EquitTemplete et7 = LocalData.EquitTempleteDataArray[PlayerPrefs.GetInt("Player_ZP")];
            Attack_ZP = et7.AttackNomal;
            attackdistance_ZP = int.Parse(et7.AttackDistance);
            fireforce_ZP = et7.FireForce;
            BulletName_ZP = et7.BulletName;
            BulleteffectName_ZP = et7.BulleteffectName;
        }
    }

    public void GetEquit(string parameter) {
        // Spawns the power-up effect prefab as a child placed at the ship's origin.
        GameObject instanceObj = (GameObject)Instantiate(Resources.Load("Ship/Level_up_a01/get_power_effects"));
        instanceObj.transform.parent = transform;
        instanceObj.transform.localPosition = Vector3.zero;
    }
    //被子弹打中
    void OnCollisionEnter(Collision other) {

        // A cannon bullet flashes the screen red and plays the hit yell. Damage is attack minus
        // defense and applies only if positive: attack 30 against defense 10 removes 20, while
        // attack 8 removes nothing.
        if (other.gameObject.tag == "Bullet_CXP") {

            FlashRed.instance.BloodFlash();
            mysource.PlayOneShot(ac_jackHit);
            BulletBase mybullet = other.collider.gameObject.GetComponent<BulletBase>();
            int damage = mybullet.myattack - defense;
            if (damage > 0) {
                Hp -= damage;
            }

            // A bullet with an equipment id can add a debuff: type 1 slows and type 2 burns.
            // Neither restarts while its flag shows it is already active.
            if (mybullet.equitid != 0) {

                EquitTemplete elt = LocalData.EquitTempleteDataArray[mybullet.equitid];
                if (elt.DeBufftype == 1 && !buffslow) {//减速

                    StartCoroutine(Deceleration(mybullet.equitid));

                } else if (elt.DeBufftype == 2 && !buffburn) {//燃烧

                    StartCoroutine(BruningBuff(mybullet.equitid));

                }
            }
        } else if (other.gameObject.tag == "collider" || other.gameObject.tag == "Enemy") {
            mysource.PlayOneShot(ac_shiphit);
            mymove.Velocity = 0;

        } else {
            mysource.PlayOneShot(ac_shiphit);
            mymove.Velocity = 0;
        }
        // Smoke and death are checked after every collision, including ones that did no damage.
        ShipSmoke(); //烟雾
    }

    //小兵攻击 自减生命值
    public void IsHurt(int damage) { //修复小兵碰撞减少血量
        // Applies damage directly, without subtracting defense as bullet hits do. Smoke and death
        // are then checked.
        Hp -= damage;
        ShipSmoke(); //烟雾
    }

    //船体受伤 冒烟
    void ShipSmoke() {
        // Uses integer percentages of FullHp; with FullHp 1000, stage 0 covers 600 < Hp < 950,
        // stage 1 covers 200 < Hp < 600, and stage 2 covers 0 < Hp < 200. Hp of exactly 600 or 200
        // changes nothing. This method only turns smoke on, so earlier stages stay on as Hp drops.
        if (Hp < FullHp * 95 / 100 && Hp > FullHp * 60 / 100) {
            Smokes[0].gameObject.SetActive(true);
        } else if (Hp < FullHp * 60 / 100 && Hp > FullHp * 20 / 100) {
            Smokes[1].gameObject.SetActive(true);
        } else if (Hp < FullHp * 20 / 100 && Hp > 0) {
            Smokes[2].gameObject.SetActive(true);
        } else if (Hp <= 0) {

            Smokes[2].gameObject.SetActive(true);
            // Die disables this collider, so later hits that find Hp at or below zero do not run
            // Die again.
            if (transform.GetComponent<Collider>().enabled) {
                Die();
            }

        }
    }

    /// <summary>
    /// 玩家死亡函数
    /// </summary>
    public void Die() {
        // Enables Grayscale on the head and its direct children, kills the seamen, plays both
        // death sounds, stops movement and plays the sink and body animations. It then drifts the
        // camera back over 5 seconds and restarts the scene after 3 seconds. VRCentertra and
        // VRCamareTransform must both be set.
        if (VRCentertra.GetComponent<Grayscale>()) {
            VRCentertra.GetComponent<Grayscale>().enabled = true;
        }
        foreach (Transform item in VRCentertra) {  //灰白特效
            if (item.GetComponent<Grayscale>()) {
                item.GetComponent<Grayscale>().enabled = true;
            }
        }
        SeaManDie();
        mysource.PlayOneShot(ac_die); //爆炸音效
        mysource.PlayOneShot(ac_jackdie); //人物死亡音效
        mymove.MoveSpeed = 0;
        transform.FindChild("Ship_1_box").GetComponent<Animation>().Play("Death_01");
        // Disabling the collider is what ShipSmoke checks to avoid a second Die.
        GetComponent<Collider>().enabled = false;
        jackbodyobj.SetActive(true);
        jackbodyobj.GetComponent<Animation>().Play();
        VRCamareTransform.GetComponent<CarmeraFollow>().enabled = false;
        
        VRCamareTransform.DOLocalMove(VRCamareTransform.localPosition + new Vector3(0, 0.5f, -2), 5);
        // The scene restarts at 3 seconds, before the 5-second camera move finishes.
        Invoke("AffterDie", 3);

    }

    public void SeaManDie() {
        // For each seaman slot that holds a child, triggers "die" on that child's Animator. Empty
        // slots are skipped.
        for (int i = 0; i < SeaMans.Count; i++) {
            if (SeaMans[i].childCount > 0) {
                SeaMans[i].GetChild(0).GetComponent<Animator>().SetTrigger("die");
            }
        }
    }

    /// <summary>
    /// 淡出画面
    /// </summary>
    public void DieOut() {
        // Fades out whichever of the two fade singletons currently exists.
        if (FadeInOut.instance != null)
            FadeInOut.instance.FadeOut();
        if (FadeInOutUI.instance != null)
            FadeInOutUI.instance.FadeOut();
    }



    void AffterDie() {
        // Invoked by name from Die, three seconds after death.
        GameSceneManager.GetInstance().ReStartCurrentScene();

    }
    public void ShowTaskDes(string des, float time) {
        // Shows the text on the TalkLook component and schedules a hide. Each call schedules its
        // own hide, so an earlier pending one still fires on its own timer.
        TaskDes.SetActive(true);
        TaskDes.GetComponent<TalkLook>().mytest.text = des;
        Invoke("HideTaskDes", time);
    }
    void HideTaskDes() {
        TaskDes.SetActive(false);
    }

    public Transform ReturnCurPoint() { //返回最近的焦点对象
        List<GameObject> iteml = new List<GameObject>();
        // Candidates are objects tagged "FocuseObjects" within 60 units of the head and within 15°
        // of its forward direction.
        GameObject[] items = GameObject.FindGameObjectsWithTag("FocuseObjects");
        if (items.Length > 0) {
            Vector3 forword = VRCentertra.forward;
            for (int i = 0; i < items.Length; i++) {
                if (Vector3.Distance(VRCentertra.position, items[i].transform.position) < 60) {
                    Vector3 targetDir = items[i].transform.position - VRCentertra.position;
                    float angle = Vector3.Angle(targetDir, forword);
                    if (angle < 15) {
                        iteml.Add(items[i]);
                    }
                }
            }

            // Returns the candidate with the smallest angle to the gaze; with objects at 5° and
            // 12°, the 5° one wins. Because the comparison is strict, the earlier object in the
            // tag search wins ties. With no candidates, the method returns null.
            if (iteml.Count > 0) {
                Transform final = iteml[0].transform;
                Vector3 targetDir = iteml[0].transform.position - VRCentertra.position;
                float angle = Vector3.Angle(targetDir, forword);
                for (int i = 1; i < iteml.Count; i++) {
                    Vector3 targetDir1 = iteml[i].transform.position - VRCentertra.position;
                    float angle1 = Vector3.Angle(targetDir1, forword);
                    if (angle > angle1) {
                        angle = angle1;
                        final = iteml[i].transform;
                    }

                }
                return final;
            } else {
                return null;
            }
        } else {
            return null;
        }

    }
    public void CountDown() {
        
        // Decrements before formatting, so the first tick of a 120-second round shows "01 : 59".
        // Once the value reaches 0, the next tick calls Die and cancels the repeat.
        if (timer > 0) {
            timer--;
            if (timer < 60) {
                // Under a minute the text is "00 : " plus a zero-padded second count, so 8 shows
                // "00 : 08".
                timerTextMesh.text = "00" + " : " + (timer < 10 ? "0" : "") + timer % 60 + "" + "";
            } else {
                // Minutes are zero-padded to two digits and seconds come from timer % 60, so 605
                // shows "10 : 05" and 600 shows "10 : 00".
                int minutes = (int)(timer / 60);
                string minutesText = string.Empty;
                if (minutes > 9) {
                    minutesText = minutes + "";
                } else {
                    minutesText = "0" + minutes;
                }
                if (timer % 60 == 0) {
                    timerTextMesh.text = minutesText + " : 00";
                } else {
                    if (timer % 60 < 10) {
                        timerTextMesh.text = minutesText + " : 0" + timer % 60;
                    } else {
                        timerTextMesh.text = minutesText + " : " + timer % 60;
                    }
                    
                }

            }

        } else {
            Die();
            StopCountDown();
        }
    }
    public void StopCountDown() {
        // Cancels the repeating CountDown started in Start, and is called once the timer has run
        // out.
        CancelInvoke("CountDown");
    }
}
