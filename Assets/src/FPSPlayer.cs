/*
 * PlayerAttribute holds the player's stats, and Init resets current life to the maximum. FPSPlayer
 * prebuilds pools of 15 inactive bullets and bullet effects; FPSOpenFire draws from them and the
 * Recovery methods refill them. Update aims every gun at the camera ray's hit point and fires the
 * guns in turn. SetLife plays a hurt sound and, at zero life, starts a death sequence that grays
 * the screen, plays a death animation and reloads the current scene seven seconds later.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;
using SWS;

[System.Serializable]
public class PlayerAttribute
{
	public float LifeMax = 0;
	public float AttackPower = 0;
	public float AttackInterval = 0;
	/// <summary>
	/// This is the current life, set to LifeMax by Init and lowered by FPSPlayer.SetLife.
	/// </summary>
	public float LifeMix = 0;
	public void Init()
	{
		LifeMix = LifeMax;
	}
}

public class FPSPlayer : MonoBehaviour {
	public const string _AudioPath = "Audios/FPS/";
	private splineMove _splineMove;
	public PlayerAttribute _Attribute = new PlayerAttribute();
	public Transform _Transform;
	public Transform _Camera;
	public Camera _CameraCon;
	public Transform _DeathNode;
	public List<FPSOpenFire> _FPSOpenFire = new List<FPSOpenFire>();
	public List<Grayscale> _Grayscale = new List<Grayscale>();
	public List<Transform> _GhostHeadPosition = new List<Transform>();
	private static FPSPlayer _this;
	public GameObject _DeathAnimation;

	public Transform _GhostNode;
	public AudioSource _PlaySource;
	public AudioClip _InjuredSource;
	public GameObject _bullet;
	public GameObject _BulletEff;
	public float fireRate = 0.2f;
	private float nextFireTime = 0.0f;
	private string _dat2;
	public Vector3 _AimTarget;
	private int _FireType = 0;
	private RaycastHit _Hit = new RaycastHit();
	public List<FPSBullet> _ClipBullet = new List<FPSBullet>();
	public List<FPSBulletEffect> _BulletEffect = new List<FPSBulletEffect>();
	void Awake()
	{
		_Transform = transform;
		_splineMove = gameObject.GetComponent<splineMove>();
        _PlaySource = gameObject.GetComponent<AudioSource>();
        _InjuredSource = Resources.Load("Audios/FPS/" + "Yell_DZ_Att_02") as AudioClip;
        
        _this = this;
		// Fifteen bullets and fifteen effects are created up front, inactive, so shots reuse them
		// instead of instantiating new ones.
		for (int i = 0; i != 15; i++) {
			StorageBullet();
			StorageBulletEffect();
		}
	}
	
	public static FPSPlayer GetInstance()
	{
		return _this;
	}
	
	void Start () 
	{
		_Attribute.Init();
	}
	
	public void SetJumpData(string dat1, string dat2)
	{
		Debug.Log(dat1);
		_splineMove.SetPath(WaypointManager.Paths[dat1]);
		_splineMove.Resume();
		// After three seconds EnemyMoverState moves the player onto the path named dat2 at speed
		// 1000.
		Invoke("EnemyMoverState", 3.0f);
		_dat2 = dat2;
	}
	
	public void EnemyMoverState()
	{
		_splineMove.moveToPath = true;
		_splineMove.SetPath(WaypointManager.Paths[_dat2]);
		_splineMove.speed = 1000.0f;
	}
	
	void Update () 
	{
		// During death the camera eases toward _DeathNode, and both firing and aiming are skipped.
		if (FPSStateManager.Instance._State == FPSState.DEATH) 
		{
			_Camera.position = Vector3.Lerp(_Camera.position, _DeathNode.position, Time.deltaTime * 0.5f);
		}
		else
		{
			if(Input.GetKey(KeyCode.Joystick1Button5) || Input.GetMouseButtonDown(0))
			{
				if (Time.time > nextFireTime + fireRate) 
				{
                    nextFireTime = Time.time;
					_FPSOpenFire[_FireType].Shoot();
					// Shots alternate between gun 0 and gun 1, and with a single gun _FireType
					// stays 0.
					if (_FireType == 0) 
					{
						_FireType = 1;
						if (_FPSOpenFire.Count <= 1) {
							_FireType = 0;
						}
					}
					else
					{
						_FireType = 0;
					}
				}
			}
			if (Physics.Raycast(_Camera.position, _Camera.forward, out _Hit, 200)) 
			{
				// A hit on layer 15 leaves the aim unchanged, and a miss aims 200 units ahead of
				// the camera.
				if (_Hit.collider.gameObject.layer != 15) 
				{
					for (int i = 0; i != _FPSOpenFire.Count; i++) {
						_FPSOpenFire[i]._AimVector = _Hit.point;
					}
					_AimTarget = _Hit.point;
				}
			}
			else 
			{
				Vector3 hitPos = _Camera.position + _Camera.forward * 200.0f;
				for (int i = 0; i != _FPSOpenFire.Count; i++) {
					_FPSOpenFire[i]._AimVector = hitPos;
				}
				_AimTarget = hitPos;
			}
		}
	}
	
	public void SetPath(string pat)
	{
		_splineMove.moveToPath = true;
		_splineMove.SetPath(WaypointManager.Paths[pat]);
		_splineMove.speed = 1000.0f;
		_splineMove.loopType = splineMove.LoopType.none;
		_splineMove.StartMove();
		// The last waypoint's event is cleared before MoverEnd is hooked, so repeated SetPath
		// calls do not stack listeners.
		UnityEvent events = _splineMove.events[_splineMove.pathContainer.waypoints.Length - 1];
		events.RemoveAllListeners();
		events.AddListener(delegate() {
			MoverEnd();
		});
	}
	
	private void MoverEnd()
	{

	}
	
	public void GhostNodeLookAtBoss()
	{
		_GhostNode.LookAt(FPSEnemyManager.GetInstance()._Boss.transform);
		// Only the yaw is kept, so the node faces the boss while staying level.
		_GhostNode.eulerAngles = new Vector3(0.0f, _GhostNode.eulerAngles.y, 0.0f);
	}
	
	public void SetRoute(string data, bool bo, float speed)
	{
	}
	
	public void SetLife(float fe)
	{
		_Attribute.LifeMix -= fe;
        _PlaySource.clip = _InjuredSource;
        if (_InjuredSource != null) {
			_PlaySource.Play();
        }
		// At zero or below the death sequence runs once; further hits during it only take life.
		if (_Attribute.LifeMix <= 0 && FPSStateManager.Instance._State != FPSState.DEATH) 
		{
			if (FPSEnemyManager.GetInstance() != null && FPSEnemyManager.GetInstance()._Boss != null) 
			{
				FPSEnemyManager.GetInstance()._Boss.BossStartHAHA();
			}
			for (int i = 0; i != _FPSOpenFire.Count; i++) {
				_FPSOpenFire[i].gameObject.SetActive(false);
			}
            // Once unparented, the death node and death animation no longer follow this object's
            // transform.
            _DeathNode.parent = null;
            _DeathNode.eulerAngles = new Vector3(0.0f, _DeathNode.eulerAngles.y, _DeathNode.eulerAngles.z);
            for (int i = 0; i < _Grayscale.Count; i++) {
				_Grayscale[i].enabled = true;
			}
			_DeathAnimation.transform.parent = null;
			_DeathAnimation.transform.eulerAngles = new Vector3(0.0f, _Camera.eulerAngles.y, 0.0f);
			_DeathAnimation.SetActive(true);
			// DeathCallback fades the UI at 5 seconds, and LoadScene reloads the current level 2
			// seconds after that.
			Invoke("DeathCallback", 5.0f);
			FPSStateManager.Instance.SetState(FPSState.DEATH);
		}
	}
	
	private void DeathCallback()
	{
		FPSUIManage.GetInstance().SetInOut(false);
		Invoke("LoadScene", 2.0f);
	}
	
	private void LoadScene()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void SoulLeave()
	{

	}
	
	private void StorageBullet()
	{
		GameObject obj = (GameObject)GameObject.Instantiate(_bullet);
		obj.SetActive(false);
		obj.transform.localScale = Vector3.one;
		_ClipBullet.Add(obj.GetComponent<FPSBullet>());
	}
	
	private void StorageBulletEffect()
	{
		GameObject obj = (GameObject)GameObject.Instantiate(_BulletEff);
		obj.transform.localScale = Vector3.one;
		obj.SetActive(false);
		_BulletEffect.Add(obj.GetComponent<FPSBulletEffect>());
	}
	
	public void RecoveryBullet(FPSBullet go)
	{
		// The returned bullet goes to the end of the pool, while FPSOpenFire always takes from the
		// front.
		_ClipBullet.Add(go);
	}
	
	public void RecoveryBulletEffect(FPSBulletEffect go)
	{
		_BulletEffect.Add(go);
	}
}
