/*
 * Hands ActionEvent to RoundProgress as its finish callback and starts it; HideProgress ends that
 * progress.
 */
using UnityEngine;
using UnityEngine.Events;

public class EyeTrigger : MonoBehaviour {
	public UnityEvent ActionEvent;
	public RoundProgress RoundProgress;
	private Collider collider;
	
	// Use this for initialization
	void Start () {
		collider=GetComponent<Collider>();
	}
	public void SetFinishFuncToProgress(){
		RoundProgress.SetFinishFunc(ActionEvent);
		RoundProgress.OnStart();
	}
	public void HideProgress(){
		RoundProgress.OnEnd();
	}
}
