/*
 * A destructible weak point on the boss. NewData takes its life from the boss and restarts a
 * shrink in which every plane scales from 5 down to _ScaleMix over _ScaleTime seconds, while
 * Update keeps the joint facing the player. Hit subtracts damage and, at zero life, tells the boss
 * to drop the joint, spawns effect 1 and hides itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPSKeyJoint : MonoBehaviour {
	public float _ScaleMax = 5.0f;
	public float _ScaleMix = 0.15f;
	public float _ScaleTime = 1.0f;
	private bool _ScaleState = true;
	public List<GameObject> _EffNode = new List<GameObject>();
	public FPSEnemyBoss _Boss;
	public float _LifeMax = 0;
	public float _LifeMix = 0;
	public float _LifeMiddle;
	public FPSUIAimingCircle _UINode;
	public List<Transform> _PlaneList;
	private float _ScaleSpedd;
	public Transform _Transform;
	// Use this for initialization
	void Awake()
	{
		_Transform = transform;
		for (int i = 0; i != _PlaneList.Count; i++) {
			_PlaneList[i].localScale = new Vector3(_ScaleMax, _ScaleMax, _ScaleMax);
		}
		// The shrink rate is linear: with the defaults, (5 - 0.15) / 1 = 4.85 units per second.
		_ScaleSpedd = (_ScaleMax - _ScaleMix) / _ScaleTime;
	}
	void Start () {
	}
	
	public void NewData(FPSEnemyBoss Bo,float Max)
	{
		_Boss = Bo;
		_LifeMax = Max;
		_LifeMix = Max;
		_LifeMiddle = Max / 2;
		// Resetting to 5 is needed because Update lowers _ScaleMax in place during the shrink.
		_ScaleMax = 5.0f;
		for (int i = 0; i != _PlaneList.Count; i++) {
			_PlaneList[i].gameObject.SetActive(true);
			_PlaneList[i].localScale = new Vector3(_ScaleMax, _ScaleMax, _ScaleMax);
		}
		_ScaleSpedd = (_ScaleMax - _ScaleMix) / _ScaleTime;
		_ScaleState = true;
	}
	
	public void Hit(float HitLife)
	{
		_LifeMix -= HitLife;
		// Hides the first plane with effect 0 the first time life falls to half or below, since it
		// stays hidden afterwards.
		if (_LifeMix <= _LifeMiddle && _PlaneList[0].gameObject.activeSelf) {
			_PlaneList[0].gameObject.SetActive(false);
			NewEff(0);
		}
		if (_LifeMix <= 0) {
			_Boss.DeleteJoint(gameObject);
			NewEff(1);
			gameObject.SetActive(false);
		}
	}
	
	public void NewEff(int type)
	{
		// The effect is spawned unparented, at the joint's position and rotation.
		GameObject eff = GameObject.Instantiate(_EffNode[type]) as GameObject;
		eff.SetActive(true);
		eff.transform.position = transform.position;
		eff.transform.localScale = Vector3.one;
		eff.transform.eulerAngles = transform.eulerAngles;
	}
	// Update is called once per frame
	void Update () {

		if (FPSPlayer.GetInstance() != null && FPSPlayer.GetInstance()._Transform != null) {
			_Transform.LookAt(FPSPlayer.GetInstance()._Transform);
		}
		if (_ScaleState) 
		{
			_ScaleMax -= _ScaleSpedd * Time.deltaTime;
			for (int i = 0; i != _PlaneList.Count; i++) {
				_PlaneList[i].localScale = new Vector3(_ScaleMax, _ScaleMax, _ScaleMax);
				// Once past _ScaleMix the scale is clamped to it, and the shrink stops until
				// NewData runs again.
				if (_ScaleMax <= _ScaleMix) {
					_PlaneList[i].localScale = new Vector3(_ScaleMix, _ScaleMix, _ScaleMix);
					_ScaleState = false;
				}
			}
		}

	}
}
