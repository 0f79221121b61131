/*
 * Drives a ship's Rigidbody from state flags that input code or subclasses set. Calls such as
 * MoveForward, StopMove, MoveBack, Rotate and the Stop...Immediate methods mostly change
 * moveState, moveStateBack, rotateState and the speed properties, and some also blend an
 * animation. FixedUpdate calls the CustomUpdate hook and returns early while LossControl is set.
 * Otherwise it lets MoveToTarget steer when AutoMove is on, then runs PhysicMove whenever
 * moveState is not STAY. PhysicMove eases the turn speed, yaws the transform to RotationAngle and
 * sets the Rigidbody velocity from Velocity, while Update lowers the turn limit as speed rises.
 */
using UnityEngine;

public class ShipMove : MonoBehaviour
{

	public enum MoveState{
		STAY = 0,
		STAY_BACK,
		SPEED_UP,
		NORMAL,
		SPEED_DOWN,
		SPEED_UP_BACK,
		NORMAL_BACK,
		SPEED_DOWN_BACK,
	};
	
	public enum RotateState{
		STAY = 0,
		NORMAL,
		SPEED_DOWN
	};

	// 船
	public GameObject AniShipobj;
	/// <summary>
	/// Forward state; the Velocity setter also forces it to NORMAL at the cap and to STAY at zero
	/// or below.
	/// </summary>
	[HideInInspector]
	public MoveState moveState = MoveState.STAY;
	[HideInInspector]
	public MoveState moveStateBack = MoveState.STAY_BACK;
	public RotateState rotateState = RotateState.STAY;
	bool bMoveBack;
	// 正负判断行为
	public float MoveSpeed = 20.0f;
	public float RotateAddSpeed;
	public float MoveAddSpeed;
	[HideInInspector]
	public Vector3 RotateDirect = Vector3.zero;
	public float addspeed = 1;
	[HideInInspector]
	public float RotateSpeed = 0.5f;
	
	[HideInInspector]
	private Vector3 LastFramePosition;
	[HideInInspector]
	private float ActuralVelocity;
	/// <summary>
	/// Public backing field; writing it directly skips the clamping and state changes in Velocity.
	/// </summary>
	public float _Velocity;
	[HideInInspector]
	public float Velocity{
		get { return _Velocity; } 
		// Clamps to the range 0 to MoveSpeed. With MoveSpeed 20, setting 25 stores 20 and sets
		// NORMAL, setting -3 stores 0 and sets STAY, and setting 12 stores 12 and leaves the state
		// alone.
		set {
			if (value >= MoveSpeed) {
				_Velocity = MoveSpeed;
				moveState = MoveState.NORMAL;
			}
			else if (value <= 0) {
				_Velocity = 0;
				moveState = MoveState.STAY;
			}
			else {
				_Velocity = value;
			}
		}
	}
	
	public float _VelocityBack;
	public float VelocityBack{
		get { return _VelocityBack; } 
		// Same cap as Velocity, but only values below zero reset the state to STAY_BACK; exactly 0
		// is stored with the state unchanged. MoveBack compares against MoveSpeed/5, while this
		// cap is MoveSpeed.
		set { 
			if (value >= MoveSpeed) {
				_VelocityBack = MoveSpeed;
				moveStateBack = MoveState.NORMAL_BACK;
			}
			else if (value < 0) {
				_VelocityBack = 0;
				moveStateBack = MoveState.STAY_BACK;
			}
			else {
				_VelocityBack = value;
			}
		}
	}

	private float _CurrentRotateSpeed;
	private float CurrentRotateSpeed{
		get { return _CurrentRotateSpeed; } 
		// Clamps to plus or minus RotateSpeed, then snaps anything smaller in size than
		// RotateAddSpeed to 0, which also sets rotateState to STAY. With RotateSpeed 15 and
		// RotateAddSpeed 2, 18 becomes 15 and 1.5 becomes 0.
		set {
			_CurrentRotateSpeed = Mathf.Clamp(value, -RotateSpeed, RotateSpeed);
			if (Mathf.Abs(_CurrentRotateSpeed) < RotateAddSpeed) {
				_CurrentRotateSpeed = 0;	
			}
			if (_CurrentRotateSpeed == 0) {
				rotateState = RotateState.STAY;
			}
		}
	}
	
	[HideInInspector]
	public bool AutoMove;	
	[HideInInspector]
	public Vector3 TargetPosition;

	private float BoxColliderLength;
	private float BoxColliderHeight;
	[HideInInspector]
	public Vector3 direction;
	private float _RotationAngle;
	private AudioClip ac_shiprun;
	AudioSource myaudiosource;
	public bool _LossControl;
	private Quaternion BoatRotation;
	public float RotationAngle{
		get { return _RotationAngle; }
		// Wraps by a single 360 only: 370 becomes 10 and -365 becomes -5, while values within plus
		// or minus 360 are kept as they are.
		set {
			if (value > 360){
				value -= 360;
			}
			else if (value < -360){
				value += 360;
			}
			_RotationAngle = value;
		}
	}
	
	public virtual void Awake()
	{
		myaudiosource = GetComponent<AudioSource>();
		if (null == myaudiosource) {
			print(gameObject.name+"缺少audiosource组件");
		}
		ac_shiprun = Resources.Load("Audios/Ship/ShipRun") as AudioClip;
		// Needs a child named Ship_1_box, since the animation calls below go through AniShipobj.
		AniShipobj = transform.FindChild("Ship_1_box").gameObject;
		// Starting from the current yaw keeps the first PhysicMove from snapping the ship to angle
		// 0.
		RotationAngle = transform.rotation.eulerAngles.y;
	}
	
	public void MoveForward()
	{
		// Only sets the state and animation; Velocity itself is not changed here.
		AniShipobj.GetComponent<Animation>().Blend("Run_01");
		bMoveBack = false;
		if (Velocity < MoveSpeed) {
			moveState = MoveState.SPEED_UP;
		}
		else if (Velocity == MoveSpeed) {
			moveState = MoveState.NORMAL;
		}
	}
	
	public void StopRotate()
	{
		AniShipobj.GetComponent<Animation>().Blend("idle");
		// SPEED_DOWN makes PhysicMove step CurrentRotateSpeed toward zero by RotateAddSpeed on
		// each call while AutoMove is off.
		rotateState = RotateState.SPEED_DOWN;
		RotateDirect = Vector3.zero;
	}
	
	public void StopMove()
	{
		AniShipobj.GetComponent<Animation>().Blend("idle");
		// PhysicMove keeps running after this until moveState becomes STAY, for example when
		// Velocity is set to 0 or below.
		moveState = MoveState.SPEED_DOWN;
	}
	
	public void MoveBack()
	{
		bMoveBack = true;
		// Reverse motion targets a fifth of MoveSpeed, for example 4 when MoveSpeed is 20.
		if (VelocityBack < MoveSpeed/5) {
			moveStateBack = MoveState.SPEED_UP_BACK;
		}
		else if (VelocityBack == MoveSpeed/5) {
			moveStateBack = MoveState.NORMAL_BACK;
		}
	}
	
	public void StopMoveBack()
	{
		bMoveBack = false;
		moveStateBack = MoveState.SPEED_DOWN_BACK;
	}
	void Update()
	{
		// Overrides RotateSpeed every frame, so the turn limit falls linearly from 20 at rest to
		// 10 at full MoveSpeed; with Velocity 10 of 20 it is 20 - 20*0.25 = 15.
		RotateSpeed = 20;
		RotateSpeed -= 20 * (_Velocity /MoveSpeed / 2);				/// 减缓转动速度
	}
	public void Rotate(Vector3 direction) 
	{
		// A zero direction is ignored. A positive x adds RotateAddSpeed toward +RotateSpeed and a
		// negative x subtracts it. If x is zero and z is negative, a full-speed turn is picked in
		// a random direction; if x is zero and z is not negative, only the state changes.
		if (direction == Vector3.zero) {
			return ;	
		}
		rotateState = RotateState.NORMAL;
		this.RotateDirect = direction;
		if (direction.x > 0) {
			CurrentRotateSpeed += RotateAddSpeed;
			if (CurrentRotateSpeed > RotateSpeed) {
				CurrentRotateSpeed = RotateSpeed;
			}
		} else if (direction.x < 0) {
			CurrentRotateSpeed -= RotateAddSpeed;
			if (CurrentRotateSpeed < -RotateSpeed) {
				CurrentRotateSpeed = -RotateSpeed;
			}
		} else if (direction.z < 0) {
			CurrentRotateSpeed = Random.value > 0.5f ? RotateSpeed : -RotateSpeed;
		}
		Quaternion rotation = Quaternion.LookRotation(direction);
		// Under AutoMove, when this frame's turn step would exceed the target yaw from
		// LookRotation, turning stops and that yaw is added to RotationAngle in one jump.
		if (AutoMove) {
			if (Mathf.Abs(CurrentRotateSpeed * Time.deltaTime) > Mathf.Abs(rotation.eulerAngles.y)) {
				CurrentRotateSpeed = 0;
				RotationAngle += Quaternion.LookRotation(direction).eulerAngles.y;
			}
		}
	}
	
	public void StopMoveImmediate()
	{
		moveState = MoveState.STAY;
		// The Velocity setter also sets moveState to STAY here.
		Velocity = 0;
	}
	
	public void StopMoveBackImmediate()
	{
		bMoveBack = false;
		moveStateBack = MoveState.STAY_BACK;
		VelocityBack = 0;
	}
	
	public void StopRotateImmediate()
	{
		rotateState = RotateState.STAY;
		RotateDirect = Vector3.zero;
		CurrentRotateSpeed = 0;
	}
	public bool LossControl{
		get { return _LossControl; }
		set {
			// Setting this to true zeroes every motion state and cancels AutoMove, and FixedUpdate
			// then skips all movement. Setting it to false reloads RotationAngle from the
			// transform, so later turns start from wherever the ship was left.
			_LossControl = value;
			if (_LossControl) {
				StopMoveImmediate(); 
				StopMoveBackImmediate();
				StopRotateImmediate();
				AutoMove = false;
				ActuralVelocity = 0;
			}
			else {
				RotationAngle = transform.rotation.eulerAngles.y;
			}
		}
	}

/// <summary>
/// 根据状态改变刚体的 各种角度，速度 等信息
/// </summary>
	public void PhysicMove()
	{
		// Each call moves the turn speed one RotateAddSpeed toward zero; once below that size, the
		// setter snaps it to 0 and sets STAY.
		if (!AutoMove && rotateState == RotateState.SPEED_DOWN) {		/// 根据 旋转的状态来 减缓 转速
			if (CurrentRotateSpeed > 0) {
				CurrentRotateSpeed -= RotateAddSpeed;
			}
			else if (CurrentRotateSpeed < 0) {
				CurrentRotateSpeed += RotateAddSpeed;
			}
		}
		// An infinite turn speed is skipped, so RotationAngle and the rotation are left unchanged
		// on that step.
		if (!float.IsInfinity(CurrentRotateSpeed)) {
			RotationAngle += CurrentRotateSpeed * Time.deltaTime;
			BoatRotation = Quaternion.AngleAxis(RotationAngle, Vector3.up);			/// 根据 欧拉角 来进行旋转操作
			transform.rotation = BoatRotation;
		}

		// Only the horizontal part of forward times Velocity is used, scaled by 100; for a level
		// ship, Velocity 5 gives a Rigidbody speed of 500.
		Vector3 tempVelocity = transform.forward * Velocity;
		//刚体的速度向量
		GetComponent<Rigidbody>().velocity = new Vector3(tempVelocity.x, 0f, tempVelocity.z) * 100 * 1;
	}
	
	public float SpeedAddedPercent = 0;
	public LayerMask RanderLayer;
	
	/// <summary>
	/// 根据周围的障碍物调整方向
	/// </summary>
	Vector3 RanderObstacle(Vector3 Distance){
		
		if (Distance == Vector3.zero) {
			return Distance;
		}
		
		// Looks at colliders on RanderLayer within distanceship of the ship. For each other
		// collider less than 90 degrees from Distance, twice the projection of Distance onto the
		// direction to it is subtracted, which mirrors that part away.
		Collider[] colliders = Physics.OverlapSphere(transform.position,distanceship,RanderLayer);
		
		for (int i = 0; i < colliders.Length; i++) {
			
			if (transform == colliders[i].transform) {
				continue;
			}
			
			Vector3 objectDistance = Distance;
			Transform BoundTrans = colliders[i].transform;			
			Vector3 pos1 = BoundTrans.position - transform.position;
			
			if (Vector3.Angle(pos1,objectDistance) >= 90f) {
				continue;
			}
			// Example: with Distance (0,0,1) and an obstacle straight ahead at (0,0,3), the
			// projection is (0,0,1), and subtracting it twice gives (0,0,-1).
			Vector3 reflect = Vector3.Project(Distance, pos1) * 2;
			Distance -= reflect;
		}
		
		// Results shorter than 0.1 are treated as no movement.
		if (Distance.magnitude < .1f) {
			Distance = Vector3.zero;	
		}
		return Distance;
	}
	
	[HideInInspector]
	public Vector3 BoatPosition;
	public float distanceship = 10f;
	void FixedUpdate()	/// 固定的力学系统
	{
		// CustomUpdate runs before the LossControl check, so subclasses get it on every fixed
		// step.
		CustomUpdate();
		if (LossControl){	/// 是否失去控制
			return ;
		}
		if (AutoMove) {	/// 若设定了目标坐标
			MoveToTarget(TargetPosition);
		}
		if (moveState != MoveState.STAY) {
			PhysicMove();
		}

	}
	
	/// <summary>
	/// 没有实现具体方法，由子类重写
	/// </summary>
	public virtual void MoveToTarget(Vector3 Position)
	{		
	}
	[HideInInspector]
	public float f = 20;
	[HideInInspector]
	public float V = 1.5f;
	
	public void MoveTo(Vector3 pos)
	{
		// Only stores the target; movement toward it depends on a MoveToTarget override.
		AutoMove = true;
		TargetPosition = pos;
	}
	
	public bool MoveTo(Vector3 pos, float distance)
	{
		// Inside the distance it clears AutoMove, calls StopMove and returns true. Otherwise it
		// keeps steering toward pos and returns false, so calling it each step stops the ship on
		// arrival.
		if (Vector3.Distance(transform.position, pos) < distance) {
			AutoMove = false;
			StopMove();
			return true;
		}
		AutoMove = true;
		TargetPosition = pos;
		return false;
	}
	
	public virtual void CustomUpdate()
	{
		
	}
}
