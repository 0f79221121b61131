/*
 * Adds a battle loop to EnemyBase for a soul enemy. After its route list runs out it hovers and
 * faces the player, and in BattleCallback it approaches and plays one of two skill animations.
 * Timed invokes read the arm position at the skill's start and end times, deal damage at the end
 * and draw a damage image between the two points. Attack then sends it back to the hover point,
 * and SetAttackData restarts the approach.
 */
using UnityEngine;

public class EnemySoul:EnemyBase
{
	public Vector3 _MovePosition;
	public GhostHeadMoverState _State;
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

	public Vector3 _Position1;
	public Vector3 _Position2;
	public int _AttackTag;
	/// <summary>
	/// 记录攻击的时间
	/// </summary>
	float _AttackTimeRecord;
	public override void Init ()
	{
		base.Init ();
	}
	public override void AudioSourceData ()
	{
		base.AudioSourceData ();
		_AttackSound = Resources.Load ("Audios/FPS/Hit_Organic_WetImpactSplat4")as AudioClip;
	}
	public override void BattleCallback ()
	{
		switch (_State) {
		case GhostHeadMoverState.ATTACKSTATR:
			// Aims one unit below the player at a third of MoveSpeed, while the 5-unit trigger
			// below measures to the player's own position.
			transform.position = Vector3.Lerp (transform.position, new Vector3 (FPSPlayer.GetInstance ().transform.position.x, FPSPlayer.GetInstance ().transform.position.y - 1, FPSPlayer.GetInstance ().transform.position.z), Time.deltaTime * _Attribute.MoveSpeed / 3f);
			if (Vector3.Distance (transform.position, FPSPlayer.GetInstance ().transform.position) < 5f) {
				_State = GhostHeadMoverState.ATTACK;
				// Integer Random.Range excludes the upper bound, so this picks skill 0 or 1, and
				// _SkillAnimation needs at least two entries.
				_AttackTag = Random.Range (0, 2);
				SetAnimation (_SkillAnimation [_AttackTag]._Animetion.name); 
				// Three timers come from the same skill entry: Attack at the clip's end and the
				// arm samples at _StartTime and _EndTime. ATTACK does nothing while they run.
				Invoke ("Attack", _SkillAnimation [_AttackTag]._Animetion.length);
				Invoke ("GetPosition1", _SkillAnimation [_AttackTag]._StartTime);
				Invoke ("GetPosition2", _SkillAnimation [_AttackTag]._EndTime);
			}
			break;
		case GhostHeadMoverState.ATTACK:
			break;
		case GhostHeadMoverState.ENDOFATTACK:
			transform.position = Vector3.Lerp (transform.position, _Hover, Time.deltaTime * _Attribute.MoveSpeed);
			if (Vector3.Distance (transform.position, _Hover) < 0.1f) {
				_State = GhostHeadMoverState.ATTACKINTERVAL;
				SetAnimation (_AniName [(int)EnemyAniState.BATTLE]);
				_AttackInterval = 0f;
			}
			break;
		case GhostHeadMoverState.ATTACKINTERVAL:
			break;
		}
	}


	public override void SetAttackData ()
	{
		// The interval keeps its value only when the soul is already approaching or returning;
		// from any other state it is reset to zero.
		if (_State != GhostHeadMoverState.ATTACKSTATR && _State != GhostHeadMoverState.ENDOFATTACK) {
			_AttackInterval = 0;
		}
		_State = GhostHeadMoverState.ATTACKSTATR;
		AttackAnimation ();

	}
	private void GetPosition1(){
		_Position1 = _Arms.position;
	}
	private void GetPosition2(){
		_Position2 = _Arms.position;
		OnAttackPlayer ();
		DamageEffect.GetInstance().ShowDamageImage(_Position1, _Position2, transform.position);
	}

	private void EnenmyDeath(){
		Destroy (gameObject);
	}


	public override void OnUpdate ()
	{
	}
	public void AttackAnimation ()
	{
		SetAnimation (_AniName [(int)EnemyAniState.ATTACK1]);
	}
	private void AttackCallback ()
	{
		base.BattleCallback ();
	}


	public override void EnemyMoverEnd ()
	{
		SetAnimation ((int)EnemyAniState.IDLE);
		// _RouteTag indexes the next route. While one remains the soul keeps following routes, and
		// only after the last one does it switch to battle.
		if (_EnemyBirthData.RouteData.Count > _RouteTag) {
			SetAnimation ((int)EnemyAniState.BATTLE);
			SetRoute (_EnemyBirthData.RouteData [_RouteTag].RouteObj.name, true, _EnemyBirthData.RouteData [_RouteTag].Speed);
		} else {
			_EnemyState = EnemyState.BATTLE;

			SetAnimation (_AniName [(int)EnemyAniState.BATTLE]);
			
			_Hover = transform.position;
			_Transform.LookAt (FPSPlayer.GetInstance ()._Transform.position);
			// Zeroing the X rotation keeps the soul upright after LookAt, so it only turns around
			// its vertical axis toward the player.
			_Transform.eulerAngles = new Vector3 (0f, _Transform.eulerAngles.y, _Transform.eulerAngles.z);
		}
	}
	public override void InvokeRouteCallback ()
	{
		// 设置动画。
		SetAnimation (_AniName [(int)EnemyAniState.BATTLE]);
	}
	public void Attack ()
	{
		_State = GhostHeadMoverState.ENDOFATTACK;
		SetAnimation (_AniName [(int)EnemyAniState.BATTLE]);
	}
}
