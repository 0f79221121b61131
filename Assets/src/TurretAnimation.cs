/*
 * Watches the Animator until its base layer enters the Tow_Mortar_bron state, then schedules, once
 * only, disabling the Animator after that state's length in seconds.
 */
using UnityEngine;

public class TurretAnimation : MonoBehaviour {

	Animator _anim;
	bool _getted = false;
	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!_getted)
		if(_anim.GetCurrentAnimatorStateInfo(0).IsName("Tow_Mortar_bron"))
		{
			AnimatorStateInfo animState = _anim.GetCurrentAnimatorStateInfo(0);
			_getted = true;
			Invoke("EnabledAnimaor", animState.length);
		}
	}

	void EnabledAnimaor()
	{
		(GetComponent<Animator>()).enabled = false;
	}
}
