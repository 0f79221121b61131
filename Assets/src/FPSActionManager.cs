/*
 * Plays a cutscene on the object's children. The boss animation and its text panel start at once,
 * and a hint object appears after 5 seconds. PlayJKAnim triggers the other three animators and
 * changes scene two seconds later. It runs by itself after 50 seconds, or earlier if something
 * calls it.
 */
using UnityEngine;

public class FPSActionManager : MonoBehaviour {
	private GameObject boss;
	private GameObject JK;
	private GameObject klb_01;
	private GameObject klb_02;
	private Animator boss_ant;
	private Animator JK_ant;
	private Animator klb_01_ant;
	private Animator klb_02_ant;
	private Transform panel;
	private ShowWordPanel ShowWordPanel;
	private GameObject TiShi;
	private bool play = true;

	// Use this for initialization
	void Awake () {
		boss = transform.FindChild ("Boss").gameObject;
		JK = transform.FindChild ("JK").gameObject;
		klb_01 = transform.FindChild ("KuLouBing01").gameObject;
		klb_02 = transform.FindChild ("KuLouBing02").gameObject;
		boss_ant = boss.GetComponent <Animator> ();
		JK_ant = JK.GetComponent <Animator> ();
		klb_01_ant = klb_01.GetComponent <Animator> ();
		klb_02_ant = klb_02.GetComponent <Animator> ();
		panel = transform.FindChild ("Boss/TiShiPanel");
		ShowWordPanel = panel.GetComponent<ShowWordPanel> ();
		TiShi = GameObject.FindGameObjectWithTag ("FocuseObjects");
		// The hint object is found by tag and hidden at once, and ShowTiShi shows it later.
		TiShi.SetActive (false);
	}

	// Use this for initialization
	void Start () {
		Invoke ("ShowTiShi",5);
		Invoke ("PlayJKAnim",50);
		PlayBossAnim ();
	}

	private void PlayBossAnim(){
		boss_ant.SetTrigger ("Anim");
		ShowWordPanel.ShowPanel (true);
	}

	public void PlayJKAnim(){
		// play lets only the first call take effect. CancelInvoke drops the pending 50-second call
		// when PlayJKAnim runs earlier.
		if (play) {
			CancelInvoke ("PlayJKAnim");
			klb_01_ant.SetTrigger ("Anim");
			klb_02_ant.SetTrigger ("Anim");
			JK_ant.SetTrigger ("Anim");
			Invoke ("ChangeScene", 2);
			play = false;
			if (TiShi!=null) {
				TiShi.SetActive (false);
				ShowWordPanel.ShowPanel (false);
			}
		}
	}

	public void ShowTiShi(){
		if (TiShi!=null) {
			TiShi.SetActive (true);
		}
	}

	public void ChangeScene(){
		GameSceneManager.GetInstance ().GoToNextScene ();
	}

}
