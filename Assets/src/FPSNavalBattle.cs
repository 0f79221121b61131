/*
 * Moves a player along named spline paths and handles aiming and firing. Each frame a 200-unit ray
 * from the camera sets the aim point on the FPSOpenFire component, and the fire input makes it
 * shoot. SetJumpData starts one path and, three seconds later, EnemyMoverState switches to a
 * second path at speed 6.
 */
using UnityEngine;
using System.Collections.Generic;
using SWS;

public class FPSNavalBattle : MonoBehaviour {
	private splineMove _splineMove;
	public FPSOpenFire _FPSOpenFire;
	public Transform _Camera;
	private static FPSNavalBattle _this;
	public Transform _Transform;
	public PlayerAttribute _Attribute = new PlayerAttribute();
	public List<Transform> _GhostHeadPosition = new List<Transform>();
	
	public float fireRate = 0.2f;
	private float nextFireTime = 0.0f;
	private string _dat2;
	
	public Vector3 _AimTarget;
	private RaycastHit _Hit = new RaycastHit();
	void Awake()
	{
		_Transform = transform;
		_splineMove = gameObject.GetComponent<splineMove>();
		_this = this;
	}
	
	public static FPSNavalBattle GetInstance()
	{
		return _this;
	}
	
	void Start () {
		_Attribute.Init();
	}
	
	public void Shoot()
	{
		// Fires only when more than fireRate seconds have passed since the last shot: with 0.2, a
		// shot at 1.0 s allows the next one after 1.2 s.
		if (Time.time > nextFireTime + fireRate) 
		{
			nextFireTime = Time.time;
			NewBullet();
		}
		else
		{

		}
	}
	
	public void GetShellsFalling()
	{
		
	}
	
	public void SetJumpData(string dat1, string dat2)
	{
		Debug.Log(dat1);
		// Throws if dat1 is not a registered path; _splineMove is the mover on this object, taken
		// in Awake.
		_splineMove.SetPath(WaypointManager.Paths[dat1]);
		_splineMove.Resume();
		Invoke("EnemyMoverState", 3.0f);
		// This second path name is kept for EnemyMoverState, which runs 3 seconds later through
		// the Invoke above.
		_dat2 = dat2;
	}
	
	public void EnemyMoverState()
	{
		_splineMove.moveToPath = true;
		_splineMove.SetPath(WaypointManager.Paths[_dat2]);
		_splineMove.speed = 6.0f;
	}
	
	public void NewBullet()
	{
		GameObject hu = (GameObject)GameObject.Instantiate(Resources.Load("bullet"));
		hu.transform.localScale = Vector3.one;
		hu.transform.rotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKey(KeyCode.JoystickButton3) || Input.GetMouseButtonDown(0))
		{
			if (Time.time > nextFireTime + fireRate) 
			{
				nextFireTime = Time.time;
				_FPSOpenFire.Shoot();
			}
		}
		if (Physics.Raycast(_Camera.position, _Camera.forward, out _Hit, 200)) 
		{
			// A hit on layer 15 leaves the previous aim point in place, and a miss aims at the
			// point 200 units along the camera's forward.
			if (_Hit.collider.gameObject.layer != 15) 
			{
				_FPSOpenFire._AimVector = _Hit.point;
				_AimTarget = _Hit.point;
			}
		}
		else 
		{
			Vector3 hitPos = _Camera.position + _Camera.forward * 200.0f;
			_FPSOpenFire._AimVector = hitPos;
			_AimTarget = hitPos;
		}
	}
}
