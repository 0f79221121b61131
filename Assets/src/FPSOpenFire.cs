/*
 * Runs one gun. Shoot plays the shot animation and sound, then takes the first pooled bullet from
 * FPSPlayer, resets it at _BulletParent, activates it toward _AimVector and removes it from the
 * pool. It then spawns a muzzle effect under _EffParent. Update keeps _BulletParent pointed at the
 * current aim point.
 */
using UnityEngine;

public class FPSOpenFire : MonoBehaviour {
	public Transform _Player;
	public GameObject _EffNode;
	public Transform _EffParent;
	public Transform _BulletParent;
	public Animation _Animation;
	public string _bullet = "Prefabs/FPS/Bullet";
	public Vector3 _AimVector = Vector3.zero;
	public bool _GunState = false;
	public Transform _GunTransform;
	private float _GunRecord = 0;
	private float _GunDeceleration = 0;
	private float _GunRotate = 300.0f;
	public AudioSource _Source;
	// Use this for initialization
	void Start () {
		
	}
	
	public void Shoot()
	{
		_Animation.Play("shot_01");
		_Source.Play();
		NewBullet();
	}
	
	public void NewBullet()
	{
		FPSPlayer.GetInstance()._ClipBullet[0]._Hit = true;
		// Velocity is zeroed before repositioning so a reused bullet does not keep the motion from
		// its last flight.
		FPSPlayer.GetInstance()._ClipBullet[0]._Rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
		FPSPlayer.GetInstance()._ClipBullet[0]._Transform.position = _BulletParent.position;
		FPSPlayer.GetInstance()._ClipBullet[0]._Transform.rotation = _BulletParent.rotation;
		FPSPlayer.GetInstance()._ClipBullet[0]._GameObject.SetActive(true);
		FPSPlayer.GetInstance()._ClipBullet[0].SetEffPois(_AimVector);
		// The bullet leaves the pool here, and FPSPlayer.RecoveryBullet appends it again.
		FPSPlayer.GetInstance()._ClipBullet.RemoveAt(0);
		NewEff();
	}
	
	public void NewEff()
	{
		GameObject eff = GameObject.Instantiate(_EffNode) as GameObject;
		eff.SetActive(true);
		eff.transform.parent = _EffParent;
		eff.transform.localScale = Vector3.one;
		eff.transform.localPosition = Vector3.zero;
		eff.transform.localEulerAngles = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		_GunState = false;
		_BulletParent.LookAt(_AimVector);
	}
}
