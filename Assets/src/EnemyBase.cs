/*
 * Drives an enemy from spawn through a sequence of routes to combat and death. Awake adds an
 * AudioSource, sets each animation state's layer and wrap mode, caches components and calls the
 * virtual Init. NewRouteData schedules an optional portal and InvokeRoute, which starts the first
 * spline path. Each path's last-waypoint event calls EnemyMoverEnd, which starts the next path or
 * switches to BATTLE. Update then calls BattleCallback in BATTLE, plus the OnUpdate and BossUpdata
 * hooks. DeleteEnemy subtracts the player's attack power and, at zero life, plays a death clip and
 * destroys the object when it ends.
 */
using UnityEngine;
using System.Collections.Generic;
using SWS;

/// <summary>
/// 怪物状态
/// </summary>
public enum EnemyState
{
    /// <summary>
    /// 寻路
    /// </summary>
    WAYFINDING,
    /// <summary>
    /// 战斗
    /// </summary>
    BATTLE,
    /// <summary>
    /// 死亡
    /// </summary>
    DEATH,
}
/// <summary>
/// 怪物基类
/// </summary>
public class EnemyBase : MonoBehaviour
{
    /// <summary>
    /// 刀光采样状态
    /// </summary>
    public KnifeLightSamplingState _KnifeLightState;
    /// <summary>
    /// 特效路径
    /// </summary>
    private const string _EffectsPath = "Prefabs/FPS/Effect/";
    /// <summary>
    /// 音效路径
    /// </summary>
    public const string _AudioPath = "Audios/FPS/";
    /// <summary>
    /// 传送门特效
    /// </summary>
    public const string _PortalsEffects = "Prefabs/FPS/Effect/FPS_Kuluo_chuansong";

    /// <summary>
    /// 攻击开关
    /// </summary>
    public bool _AttackState;
    /// <summary>
    /// 属性类
    /// </summary>
    public EnemyAttribute _Attribute = new EnemyAttribute();
    /// <summary>
    /// 怪物状态
    /// </summary>
    public EnemyState _EnemyState;
    /// <summary>
    /// 怪物变换
    /// </summary>
    public Transform _Transform;
    /// <summary>
    /// 怪物游戏物体
    /// </summary>
    public GameObject _GameObject;
    /// <summary>
    /// 怪物移动
    /// </summary>
    public splineMove _splineMove;
    /// <summary>
    /// 怪物出生数据
    /// </summary>
    public EnemyBirthData _EnemyBirthData;
    /// <summary>
    /// 怪物音效播放器
    /// </summary>
    public AudioSource _SoundPlaye;
    /// <summary>
    /// 怪物攻击音效
    /// </summary>
    public AudioClip _AttackSound;
    /// <summary>
    /// 怪物死亡音效
    /// </summary>
    public AudioClip _DeathSound;
    /// <summary>
    /// 怪物死亡特效
    /// </summary>
    public string _DeathEffects = "kuloubing_hurt";
    /// <summary>
    /// 动画
    /// </summary>
    public Animation _Animation;
    /// <summary>
    /// 怪物动画动态数组
    /// </summary>
    [System.NonSerialized]
    protected string[] _AniName = new string[]{
				"attack_01",
				"attack_02",
				"attack_03",
				"dead_01",
				"dead_02",
				"dead_03",
				"dead_04",
				"dead_05",
				"down_01",
				"idle_01",
				"jump_01",
				"jump_idle_01",
				"run_01",
				"run_02",
				"run_03",
			};
    /// <summary>
    /// 怪物动画动态数组
    /// </summary>
    public List<string> _AnimName = new List<string>();
    /// <summary>
    /// 碰撞盒
    /// </summary>
    public BoxCollider _Collider;
    /// <summary>
    /// 当前战斗ID
    /// </summary>
    public int _WaveID;
    /// <summary>
    /// 残留
    /// </summary>
    public bool _TakeShip;
    /// <summary>
    /// 动画数据
    /// </summary>
    public List<SkillAnimation> _SkillAnimation = new List<SkillAnimation>();
    /// <summary>
    /// 武器
    /// </summary>
    public Transform _Arms;
    /// <summary>
    /// 路线标记
    /// </summary>
    protected int _RouteTag;
    /// <summary>
    /// 第一次攻击位置
    /// </summary>
    public Vector3 _SkillHurtPos1;
    /// <summary>
    /// Filled in Awake with the name of every animation state on _Animation.
    /// </summary>
    public List<string> _String = new List<string>();
    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        NewAudioSource();
        // Index order is fixed: EnemyAnimationName names each index, so adding or reordering
        // names breaks callers.
        _AniName = new string[]{
			"attack_01",
			"attack_02",
			"attack_03",
			"dead_01",
			"dead_02",
			"dead_03",
			"dead_04",
			"dead_05",
			"down_01",
			"idle_01",
			"jump_01",
			"jump_idle_01",
			"run_01",
			"run_02",
			"run_03"};
        foreach (Transform child in transform)
        {
        }


        // Every state first gets layer 1 and WrapMode.Once. The switch then moves looping idle,
        // run and carry clips to layer 0 and makes death clips hold their last frame. Unlisted
        // names such as attack_01 or jump_01 keep the defaults. They override the layer 0 loop
        // while they play and let it show again when they end.
        foreach (AnimationState state in _Animation)
        {
            _String.Add(state.name);
            state.layer = 1;
            state.wrapMode = WrapMode.Once;

            switch (state.name)
            {
                case "idle_01":
                    state.layer = 0;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "jump_idle_01":
                    state.layer = 0;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "run_01":
                    state.layer = 0;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "run_02":
                    state.layer = 0;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "run_03":
                    state.layer = 0;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "dead_01":
                    state.layer = 1;
                    state.wrapMode = WrapMode.ClampForever;
                    break;
                case "dead_02":
                    state.layer = 1;
                    state.wrapMode = WrapMode.ClampForever;
                    break;
                case "dead_03":
                    state.layer = 1;
                    state.wrapMode = WrapMode.ClampForever;
                    break;
                case "dead_04":
                    state.layer = 1;
                    state.wrapMode = WrapMode.ClampForever;
                    break;
                case "dead_05":
                    state.layer = 1;
                    state.wrapMode = WrapMode.ClampForever;
                    break;

                case "walk_01":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "teleporting_B_01":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "teleporting_B_02":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "teleporting_F_01":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "teleporting_F_02":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "teleporting_L_01":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "teleporting_L_02":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "teleporting_R_01":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "teleporting_R_02":
                    state.layer = 1;
                    state.wrapMode = WrapMode.Loop;
                    break;
                case "dao_01":
                    state.layer = 1;
                    state.wrapMode = WrapMode.ClampForever;
                    break;
                case "dao_idle_01":
                    state.layer = 0;
                    state.wrapMode = WrapMode.Loop;
                    break;
            }

        }
        // Components are cached before Init, so overrides can use _Transform, _GameObject and
        // _Collider. _Attribute.Init runs later in Start and resets LifeMix to LifeMax.
        _Collider = gameObject.GetComponent<BoxCollider>();
        _Transform = transform;
        _GameObject = gameObject;
        Init();
        if (_Animation.gameObject.GetComponent<WiAniEventProxy>() != null)
        {
        }
    }
    /// <summary>
    /// 新建音源组件
    /// </summary>
    void NewAudioSource()
    {
        gameObject.AddComponent<AudioSource>();
        _SoundPlaye = gameObject.GetComponent<AudioSource>();
        _SoundPlaye.playOnAwake = false;
        // spatialBlend 1 makes the source fully 3D, and volume stays at its loudest within 10
        // units.
        _SoundPlaye.spatialBlend = 1;
        _SoundPlaye.minDistance = 10;
        // Hook for subclasses to set clips during Awake. EnemyCorpse loads its attack and death
        // sounds here.
        AudioSourceData();
    }
    public virtual void AudioSourceData()
    {

    }
    /// <summary>
    /// 初始化，必要数据的获取
    /// </summary>
    void Start()
    {
        _Attribute.Init();
    }
    /// <summary>
    /// 设置伤口名
    /// </summary>
    /// <param name="go"></param>
    public void SetInjuredSites(GameObject go)
    {
        go.AddComponent<FPSEenmyInjuredSites>();
        go.GetComponent<FPSEenmyInjuredSites>()._EnemyBase = this;
    }
    /// <summary>
    /// 设置出生数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="f"></param>
    public void NewRouteData(EnemyBirthData data, float f)
    {
        // A delay of 0 becomes 0.5, so the portal delay below is never negative. With f 2, the
        // portal spawns at 1.5 s, the route starts at 2 s, and InvokePortals resumes movement at
        // 2.3 s.
        if (f == 0)
        {
            f = 0.5f;
        }
        _EnemyBirthData = data;
        if (!_TakeShip)
        {
            Invoke("PortalsEffect", f - 0.5f);
        }
        Invoke("InvokeRoute", f);
    }
    /// <summary>
    ///  执行出生数据
    /// </summary>
    void InvokeRoute()
    {
        // The first route is entered with moveToPath false. An empty list goes straight to
        // EnemyMoverEnd, which, with _RouteTag 0 and no routes, switches to BATTLE.
        if (_EnemyBirthData.RouteData.Count >= 1)
        {
            InvokeRouteCallback();
            SetRoute(_EnemyBirthData.RouteData[0].RouteObj.name, false, _EnemyBirthData.RouteData[0].Speed);
        }
        else
        {
            EnemyMoverEnd();
        }
    }
    #region 自动寻路
    /// <summary>
    /// 生成传送门
    /// </summary>
    public void PortalsEffect()
    {

        GameObject obj = Instantiate(Resources.Load(_PortalsEffects)) as GameObject;
        // The portal sits at the first waypoint of the first route. With no routes, it stays where
        // Instantiate put it.
        if (_EnemyBirthData.RouteData.Count > 0)
        {
            obj.transform.position = _EnemyBirthData.RouteData[0].RouteObj.waypoints[0].position;
            obj.transform.localScale = Vector3.one;
        }
        Invoke("InvokePortals", 0.8f);
    }
    /// <summary>
    ///  执行传送出生数据
    /// </summary>
    public void InvokePortals()
    {
        _splineMove.Resume();
    }
    /// <summary>
    /// 开始寻路时的回调
    /// </summary>
    public virtual void InvokeRouteCallback()
    {

    }
    /// <summary>
    /// 设置AI路线
    /// </summary>
    /// <param name="data"></param>
    /// <param name="bo"></param>
    public void SetRoute(string data, bool bo, float speed)
    {
        _splineMove.moveToPath = bo;
        _splineMove.lockRotation = DG.Tweening.AxisConstraint.X;
        _splineMove.SetPath(WaypointManager.Paths[data]);
        // SetPathAnimation below may replace this speed with MoveSpeed or JumpSpeed, depending on
        // the path name.
        _splineMove.speed = _Attribute.MoveSpeed;
        _splineMove.loopType = splineMove.LoopType.none;
        SetPathAnimation(data);
        _splineMove.StartMove();
        // Listeners on the last waypoint are cleared before adding, so reusing a path does not
        // stack several EnemyMoverEnd calls.
        _splineMove.events[_splineMove.pathContainer.waypoints.Length - 1].RemoveAllListeners();
        _splineMove.events[_splineMove.pathContainer.waypoints.Length - 1].AddListener(() =>
        {
            EnemyMoverEnd();
        });
        // After the increment, _RouteTag indexes the next route. With two routes, InvokeRoute
        // starts route 0 and sets 1. Its end starts route 1 and sets 2, and that route's end finds
        // 2 not less than Count and enters BATTLE.
        _RouteTag++;
    }
    /// <summary>
    /// 路线结束，继续下一条路线或进入战斗
    /// </summary>
    public virtual void EnemyMoverEnd()
    {
        SetAnimation((int)EnemyAnimationName.IDLE);
        if (_EnemyBirthData.RouteData.Count > _RouteTag)
        {
            SetRoute(_EnemyBirthData.RouteData[_RouteTag].RouteObj.name, true, _EnemyBirthData.RouteData[_RouteTag].Speed);
        }
        else
        {
            _EnemyState = EnemyState.BATTLE;
            // Faces the player, then zeroes the X euler angle so only yaw remains and the enemy
            // does not tilt toward a higher or lower target.
            _Transform.LookAt(FPSPlayer.GetInstance().transform.position);
            _Transform.eulerAngles = new Vector3(0, _Transform.eulerAngles.y, _Transform.eulerAngles.z);
        }
    }
    #endregion

    #region 动画播放以及切换
    /// <summary>
    /// ani字符串索引
    /// </summary>
    /// <param name="tag"></param>
    public void SetAnimation(int tag)
    {
        // tag indexes _AniName and is normally an EnemyAnimationName value cast to int.
        _Animation.CrossFade(_AniName[tag]);
    }
    /// <summary>
    /// 放入动画名字符串
    /// </summary>
    /// <param name="tag"></param>
    public void SetAnimation(string tag)
    {
        _Animation.CrossFade(tag);
    }
    /// <summary>
    /// 设置受伤动画索引
    /// </summary>
    /// <param name="tag"></param>
    public void SetInjuredAnimation(int tag)
    {
        // Stopping every state first cuts any running clip. The injured clip then plays on its
        // layer while IDLE is cross-faded in, so idle takes over once a layer 1 Once clip ends.
        _Animation.Stop();
        _Animation.Play(_AniName[tag], PlayMode.StopSameLayer);
        SetAnimationBottom((int)EnemyAnimationName.IDLE);
    }
    /// <summary>
    /// 放入动画名顶层
    /// </summary>
    /// <param name="tag"></param>
    public void SetAnimationBottom(int tag)
    {
        _Animation.CrossFade(_AniName[tag]);
    }
    #endregion

    /// <summary>
    /// 初始化, 没有在start 函数里面写是因为BOSS需要继承
    /// </summary>
    public virtual void Init()
    {

    }
    /// <summary>
    /// 刷新函数，确定怪物状态控制和游戏刷新函数
    /// </summary>
    void Update()
    {
        // While the game state is DEATH, each enemy freezes: no battle logic, subclass hook or
        // boss hook runs.
        if (FPSStateManager.Instance._State == FPSState.DEATH)
        {
            return;
        }
        switch (_EnemyState)
        {
            case EnemyState.WAYFINDING:
                break;
            case EnemyState.BATTLE:
                BattleCallback();
                break;
            case EnemyState.DEATH:
                break;
        }
        OnUpdate();
        BossUpdata();
    }
    /// <summary>
    /// 攻击玩家函数
    /// </summary>
    public virtual void OnAttackPlayer()
    {
        PlayAttackSound();
        FPSPlayer.GetInstance().SetLife(_Attribute.AttackPower);
    }
    /// <summary>
    /// 子类刷新函数
    /// </summary>
    public virtual void OnUpdate()
    {

    }
    /// <summary>
    /// BOSS刷新函数
    /// </summary>
    public virtual void BossUpdata()
    {

    }
    /// <summary>
    /// 移除怪物（做死亡动画播放以及效果）
    /// ///需要做射线检测
    /// </summary>
    public void DeleteEnemy(string Name)
    {
        _AttackState = false;
        // Each hit costs the player's attack power. With LifeMax 100 and power 40, life goes to
        // 60, 20 and then -20, so the third hit kills.
        _Attribute.LifeMix -= FPSPlayer.GetInstance()._Attribute.AttackPower;
        if (_Attribute.LifeMix > 0)
        {
            return;
        }
        // Later hits on a dead enemy skip this block, so the death sound and manager removal
        // happen once.
        if (_EnemyState != EnemyState.DEATH)
        {
            PlayDeathSound();
            _EnemyState = EnemyState.DEATH;
            // The hit bone name picks the death clip and schedules DeleteEnemyCallback. For names
            // outside the six cases, no clip plays and no callback is scheduled.
            SetInjuredSitesName(Name);
            FPSEnemyManager.GetInstance().DeleteEnemy(this);
        }
    }
    /// <summary>
    /// 移除怪物（做死亡动画播放以及效果）
    /// ///不需要做射线检测
    /// </summary>
    public void DeleteEnemy()
    {
        // Follows the same health rule as the overload above, but always uses DEATH_1 and leaves
        // _AttackState unchanged.
        _Attribute.LifeMix -= FPSPlayer.GetInstance()._Attribute.AttackPower;
        if (_Attribute.LifeMix > 0)
        {
            return;
        }
        if (_EnemyState != EnemyState.DEATH)
        {
            PlayDeathSound();
            _EnemyState = EnemyState.DEATH;
            SetAnimation(_AniName[(int)EnemyAnimationName.DEATH_1]);
            Invoke("DeleteEnemyCallback", _Animation[_AniName[(int)EnemyAnimationName.DEATH_1]].length);
            FPSEnemyManager.GetInstance().DeleteEnemy(this);
        }
    }
    /// <summary>
    /// 播放对应动画
    /// </summary>
    /// <param name="Name"></param>
    public void SetInjuredSitesName(string Name)
    {
        // Each case waits the clip's full length before DeleteEnemyCallback, so the object goes
        // away as its death clip ends. Both calves share DEATH_5.
        switch (Name)
        {
            case "Bip001 Head":
                SetAnimation((int)EnemyAnimationName.DEATH_1);
                Invoke("DeleteEnemyCallback", _Animation[_AniName[(int)EnemyAnimationName.DEATH_1]].length);
                break;
            case "Bip001 L Calf":
                SetAnimation((int)EnemyAnimationName.DEATH_5);
                Invoke("DeleteEnemyCallback", _Animation[_AniName[(int)EnemyAnimationName.DEATH_5]].length);
                break;
            case "Bip001 R Calf":
                SetAnimation((int)EnemyAnimationName.DEATH_5);
                Invoke("DeleteEnemyCallback", _Animation[_AniName[(int)EnemyAnimationName.DEATH_5]].length);
                break;
            case "Bip001 L Forearm":
                SetAnimation((int)EnemyAnimationName.DEATH_4);
                Invoke("DeleteEnemyCallback", _Animation[_AniName[(int)EnemyAnimationName.DEATH_4]].length);
                break;
            case "Bip001 R Forearm":
                SetAnimation((int)EnemyAnimationName.DEATH_3);
                Invoke("DeleteEnemyCallback", _Animation[_AniName[(int)EnemyAnimationName.DEATH_3]].length);
                break;
            case "Bip001 Spine1":
                SetAnimation((int)EnemyAnimationName.DEATH_2);
                Invoke("DeleteEnemyCallback", _Animation[_AniName[(int)EnemyAnimationName.DEATH_2]].length);
                break;
        }
    }
    #region 动画播放时间
    /// <summary>
    /// 获取动画时间
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public float AnimationTime(string name)
    {
        // Linear search by state name that returns 0 when no state matches.
        foreach (AnimationState state in _Animation)
        {
            if (state.name == name)
            {
                return state.length;
            }
        }
        return 0;
    }
    #endregion
    /// <summary>
    /// 移除怪物回调
    /// </summary>
    public virtual void DeleteEnemyCallback()
    {
        // The effect is spawned unparented before Destroy, so it takes this enemy's position and
        // outlives it.
        DeleteEnemyEffects();
        Destroy(gameObject);
    }
    /// <summary>
    /// 销毁特效
    /// </summary>
    public void DeleteEnemyEffects()
    {
        GameObject effects = Instantiate(Resources.Load(_EffectsPath + _DeathEffects)) as GameObject;
        effects.transform.position = transform.position;
        effects.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// 战斗時執行的函數
    /// </summary>
    public virtual void BattleCallback()
    {

    }
    #region 运动方式判定，跳跃和普通行走，一般用于寻路
    /// <summary>
    /// 设置动画类型
    /// </summary>
    /// <param name="name"></param>
    public void SetPathAnimation(string name)
    {
        // The movement type is read from the third underscore-separated part, only when the name
        // has more than three parts; otherwise it is 1. For example, "r_a_2_b" gives 2. A
        // non-numeric third part makes int.Parse throw FormatException.
        string[] str = name.Split('_');
        int i = 1;
        if (str.Length > 3)
        {
            i = int.Parse(str[2]);
        }
        // Values without a case leave the current animation and speed as they were.
        switch ((PathAnimationType)i)
        {
            case PathAnimationType.JUMP:
                if (GetType() == typeof(EnemyCorpse))
                {
                    // After Awake, jump_01 is on layer 1 and jump_idle_01 on layer 0, so the
                    // second Play does not stop the first, and the loop shows once the jump ends.
                    _Animation.Play(_AniName[(int)EnemyAnimationName.JUMP_1]);
                    _Animation.Play(_AniName[(int)EnemyAnimationName.JUMPIDLE_1]);
                    _splineMove.speed = _Attribute.JumpSpeed;
                }
                else
                {
                    _Animation.Play(_Attribute._MoveAnimation.name);
                    _splineMove.speed = _Attribute.MoveSpeed;
                }
                break;
            case PathAnimationType.RUN:
            case PathAnimationType.WALK:
                _Animation.Play(_Attribute._MoveAnimation.name);
                _splineMove.speed = _Attribute.MoveSpeed;
                break;
        }
    }
    #endregion
    /// <summary>
    /// 设置路径
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="bo"></param>
    public void SetPath(string Name, bool bo, float Speed, splineMove.LoopType type, splineMove.TimeValue value, DG.Tweening.AxisConstraint AxisType = DG.Tweening.AxisConstraint.X)
    {
        // An unknown path name starts no move. Unlike SetRoute, this method takes speed, loop
        // type, time value and rotation lock from its arguments.
        if (WaypointManager.Paths.ContainsKey(Name))
        {
            _splineMove.moveToPath = bo;
            _splineMove.SetPath(WaypointManager.Paths[Name]);
            _splineMove.timeValue = value;
            _splineMove.speed = Speed;
            _splineMove.loopType = type;
            _splineMove.lockRotation = AxisType;
            _splineMove.StartMove();
            _splineMove.lockRotation = AxisType;
            // Replaces every waypoint listener with an empty one, so the route-end callback from
            // SetRoute no longer fires on this path.
            for (int i = 0; i != _splineMove.events.Count; i++)
            {
                _splineMove.events[i].RemoveAllListeners();
                _splineMove.events[i].AddListener(delegate () { });
            }
        }
    }
    /// <summary>
    /// 播放攻击音效
    /// </summary>
    public void PlayAttackSound()
    {
        _SoundPlaye.clip = _AttackSound;
        // The clip is assigned even when null, and Play runs only for a real clip.
        if (_AttackSound != null)
        {
            _SoundPlaye.Play();
        }
    }
    /// <summary>
    /// 播放死亡音效
    /// </summary>
    public void PlayDeathSound()
    {
        _SoundPlaye.clip = _DeathSound;
        if (_DeathSound != null)
        {
            _SoundPlaye.Play();
        }
    }
    /// <summary>
    /// 小蚂蚁专属刀光采样状态函数
    /// </summary>
    /// <param name="name"></param>
    public void SamplingState(string name)
    {
        // Only entries whose clip is named name are sampled. START switches to PLAY once the clip
        // time reaches _StartTime and records the arm position. PLAY switches to END at _EndTime
        // and draws a streak from that position to the current arm position. END is left as is, so
        // another sample needs _KnifeLightState set back to START.
        for (int i = 0; i != _SkillAnimation.Count; i++)
        {
            if (_SkillAnimation[i]._Animetion.name == name)
            {
                switch (_KnifeLightState)
                {
                    case KnifeLightSamplingState.START:
                        if (_Animation[name].time >= _SkillAnimation[i]._StartTime)
                        {
                            Debug.Log(_Animation[name].time + "Start");
                            _KnifeLightState = KnifeLightSamplingState.PLAY;
                            _SkillHurtPos1 = _Arms.position;
                        }
                        break;
                    case KnifeLightSamplingState.PLAY:
                        if (_Animation[name].time >= _SkillAnimation[i]._EndTime)
                        {
                            Debug.Log(_Animation[name].time + "end" + _Arms.transform.position);
                            _KnifeLightState = KnifeLightSamplingState.END;
                            DamageEffect.GetInstance().ShowDamageImage(_SkillHurtPos1, _Arms.transform.position, transform.position);
                        }
                        break;
                    case KnifeLightSamplingState.END:

                        break;
                }
            }
        }
    }

    public virtual void SetAttackData()
    {

    }
}
