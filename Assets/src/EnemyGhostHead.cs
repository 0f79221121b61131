/*
 * Drives one ghost head through a state machine that Update advances each frame. NewData starts an
 * approach in local space, and a delayed callback then detaches the head and sends it to a slot on
 * the player. From that slot it lunges at the player. A lunge that comes within one unit damages
 * the player and destroys the head, and bullet damage through BeAttacked ends the same way. Both
 * deaths play DeathEffect, tell the boss through DeleteGhost and destroy the object, so _Boss and
 * _Collider must be set before either can happen.
 */
using UnityEngine;

public class EnemyGhostHead: MonoBehaviour
{
	/// <summary>
	/// 音频文件路径
	/// </summary>
    public const string _AudioPath = "Audios/FPS/";

	public Vector3 _MovePosition;
	/// <summary>
	/// 出场前的移动状态。
	/// </summary>
	public GhostHeadMoverState _State;
	/// <summary>
	/// 碰撞体
	/// </summary>
	public GhostHeadCollider _Collider;
	public FPSEnemyBoss _Boss;
	/// <summary>
	/// 攻击后悬浮的位置。
	/// </summary>
	public Vector3 _Hover;
	/// <summary>
	/// 记录出场的序号。出场后记录当前攻击点
	/// </summary>
	public int _AttackMove;


	/// <summary>
	/// 控制是否攻击的间隔时间
	/// </summary>
	public float _AttackInterval;

	/// <summary>
	/// 记录初始状态的偏移量。用来定义头的方向。
	/// </summary>
	float _Angle;
	/// <summary>
	/// 控制声音的类
	/// </summary>
	public AudioSource _SoundPlaye;
	/// <summary>
	/// 攻击声音
	/// </summary>
	public AudioClip _AttackSound;
	private float distanceToTarget;
	/// <summary>
	/// 本身属性
	/// </summary>
	public EnemyAttribute _Attribute = new EnemyAttribute ();
	public string _DeathEffect = "Prefabs/FPS/Effect/FPS_Kulou_siwang";
	private void Awake ()
	{
		_Attribute.Init ();
		// Each head gets its own random wait between lunges, from 0.5 to 3 seconds, and
		// ATTACKINTERVAL counts against it.
		_Attribute.AttackInterval = Random.Range (0.5f, 3f);
		gameObject.AddComponent<AudioSource>();
		_SoundPlaye = gameObject.GetComponent<AudioSource>();
		_SoundPlaye.playOnAwake = false;
		_AttackSound = Resources.Load( _AudioPath+"Smash_BodyCrush_BonesBreak")as AudioClip;
		// Fully 3D sound; the death crack itself plays through PlayClipAtPoint so it outlives the head.
		_SoundPlaye.spatialBlend = 1f;
	}
	private void Start ()
	{
	}
	/// <summary>
	/// 初始化数据。
	/// 让Ghostingmagic对象认识自己。并给他一个攻击点。
	/// </summary>
	/// <param name="ve">Ve.</param>
	/// <param name="boss">Boss.</param>
	/// <param name="tag">Tag.</param>
	public void NewData (Vector3 ve, FPSEnemyBoss boss, int tag)
	{
		// The tag is both the spawn order and the index into the player's _GhostHeadPosition
		// slots, so it must be within that array's range when REPLACE runs.
		_AttackMove = tag;
		_Boss = boss;
		_MovePosition = ve;
		_State = GhostHeadMoverState.STARTMOVER;
	}
	private void Update ()
	{
		switch (_State) {
		case GhostHeadMoverState.START:
			break;
		case GhostHeadMoverState.STARTMOVER:
			// Lerp with deltaTime times JumpSpeed closes a fixed share of the remaining gap each
			// frame. For example, JumpSpeed 6 at 60 fps closes 10 percent per frame, so the head
			// never lands exactly and the 0.1 threshold ends the approach.
			transform.localPosition = Vector3.Lerp (transform.localPosition, _MovePosition, Time.deltaTime * _Attribute.JumpSpeed);
			if (Vector3.Distance (transform.localPosition, _MovePosition) < 0.1f) {
				// Staggers departures by spawn order: tag 0 leaves at once and tag 3 after 1.5
				// seconds. START then idles until AttackCallback switches the state to REPLACE.
				Invoke ("AttackCallback", _AttackMove * 0.5f);
				_State = GhostHeadMoverState.START;
			}
			break;
		case GhostHeadMoverState.MOVER:
			transform.position = Vector3.Lerp (transform.position, _MovePosition, Time.deltaTime * _Attribute.JumpSpeed);
			if (Vector3.Distance (transform.position, _MovePosition) < 0.1f) {
				_Hover = transform.position;
				_State = GhostHeadMoverState.ATTACKSTATR;
				_Angle = Random.Range (1f, 40f);
				distanceToTarget = Vector3.Distance (transform.position, FPSPlayer.GetInstance ()._Transform.position);
			}
			break;
		case GhostHeadMoverState.REPLACE:
			// Unparenting first lets the later moves use world positions, which matches MOVER
			// working on transform.position rather than localPosition.
			transform.parent = null;
			_MovePosition = FPSPlayer.GetInstance ()._GhostHeadPosition [_AttackMove].position; 
			_State = GhostHeadMoverState.MOVER;
			break;
		case GhostHeadMoverState.ATTACKSTATR:
			transform.position = Vector3.Lerp (transform.position, FPSPlayer.GetInstance ().transform.position, Time.deltaTime * _Attribute.MoveSpeed);
			// One unit is the hit radius, and the head is used up on its first contact.
			if (Vector3.Distance (transform.position, FPSPlayer.GetInstance ().transform.position) < 1f) {
				// 给玩家造成伤害。
				FPSPlayer.GetInstance ().SetLife (_Attribute.AttackPower);
				DamageEffect.GetInstance ().ShowBiteEffect (_Collider.transform.position);
				DeathEffect ();
				_Boss.DeleteGhost (gameObject);
				Destroy (gameObject);
			}
			break;
		case GhostHeadMoverState.ATTACK:
			Invoke ("Attack", 2f);
			break;
		case GhostHeadMoverState.ENDOFATTACK:
			// Returns to the point saved on arrival in MOVER, then restarts the interval timer
			// from zero.
			transform.position = Vector3.Lerp (transform.position, _Hover, Time.deltaTime * _Attribute.MoveSpeed);
			if (Vector3.Distance (transform.position, _Hover) < 0.1f) {
				_State = GhostHeadMoverState.ATTACKINTERVAL;
				_AttackInterval = 0f;
			}
			break;
		case GhostHeadMoverState.ATTACKINTERVAL:
			_AttackInterval += Time.deltaTime;
			if (_AttackInterval >= _Attribute.AttackInterval) {
				_State = GhostHeadMoverState.ATTACKSTATR;
			}
			break;
		}
	}
	/// <summary>
	/// 回调，计算下个需要跳跃的点。
	/// </summary>
	private void AttackCallback ()
	{
		_State = GhostHeadMoverState.REPLACE;
	}
	/// <summary>
	/// 敌人受伤。
	/// </summary>
	public void BeAttacked (float f)
	{
		// Damage is taken off LifeMix, and zero or less kills the head, so a hit that lands
		// exactly on zero counts.
		_Attribute.LifeMix -= f;
		if (_Attribute.LifeMix <= 0) {
			DeathEffect ();
			_Boss.DeleteGhost (gameObject);
			Destroy (gameObject);
		}
	}
	/// <summary>
	/// 死亡。
	/// </summary>
	public void DeathEffect ()
	{
		// The sound and the spawned effect take the collider's position and rotation, not those of
		// the head's root.
		AudioSource.PlayClipAtPoint (_AttackSound, _Collider.transform.position);
		GameObject DeathEffect = FPSEnemyManager.GetInstance ().NewGameObject (_DeathEffect);
		DeathEffect.transform.position = _Collider.transform.position;
		DeathEffect.transform.eulerAngles = _Collider.transform.eulerAngles;
	}
	public void Attack ()
	{
		_State = GhostHeadMoverState.ENDOFATTACK;
	}
}
