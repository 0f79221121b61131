/*
 * Plays a pooled impact effect's particle systems when the object is enabled. One second later it
 * stops them, disables the object and returns it to the player's pool through
 * RecoveryBulletEffect, the pool that FPSBullet.NewEff takes from.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 用来控制子弹的粒子特效。
/// </summary>
public class FPSBulletEffect : MonoBehaviour
{
	public Transform _Transform;
	public GameObject _GameObject;
	public List<ParticleSystem> _ParticleSystem = new List<ParticleSystem> ();
	// Use this for initialization
	void Start ()
	{
		
	}
	void Awake ()
	{
		_Transform = transform;
		_GameObject = gameObject;
		
	}
	void OnEnable ()
	{
		Invoke ("RecoveryEffect", 1f);
		for (int i = 0; i != _ParticleSystem.Count; i++) {
			_ParticleSystem [i].Play ();
		}
	}
	/// <summary>
	/// 失效后调用，回收数据。
	/// </summary>
	private void RecoveryEffect ()
	{
		// The activeSelf check keeps an effect that is already disabled from being returned to the
		// pool twice.
		if (_GameObject.activeSelf) {
			_GameObject.SetActive (false);
			for (int i = 0; i != _ParticleSystem.Count; i++) {
				_ParticleSystem [i].Stop ();
			}
			FPSPlayer.GetInstance ().RecoveryBulletEffect (this);
		}
	}



	// Update is called once per frame
	void Update ()
	{
        
	}
}
