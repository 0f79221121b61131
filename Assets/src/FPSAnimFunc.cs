/*
 * Forwards to the parent's FPSActionManager to show the hint. GoNextScene changes scene two
 * seconds later, stopping the one-shot sound first.
 */
using UnityEngine;

public class FPSAnimFunc : MonoBehaviour {

	private void ShowTiShi(){
		transform.parent.gameObject.GetComponent<FPSActionManager>().ShowTiShi();
	}

	private void GoNextScene(){
		Invoke ("DelayGoNextScene", 2.0f);
	}

	private void DelayGoNextScene(){
		AudioEffectManager.Instance.StopOnceSound();
		GameSceneManager.GetInstance ().GoToNextScene ();
	}
}
