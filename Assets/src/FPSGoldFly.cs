/*
 * After the delay passed to NewWhaleData, flies this object toward the whale player's gold
 * position while spinning the gold model, and destroys it once within 0.5 units.
 */
using UnityEngine;

public class FPSGoldFly : MonoBehaviour {
	private bool _MoveState = false;
	public Transform _Transform;
	public Transform _GoldTransform;
	// Use this for initialization
	void Start () {
	
	}
	
	public void NewWhaleData(float f)
	{
		Invoke("MoveState", f);
	}
	
	private void MoveState()
	{
		_MoveState = true;
	}
	// Update is called once per frame
	void Update () {
		if (_MoveState) 
		{
			// Each frame covers a fraction deltaTime × 30 of the remaining gap, so at 60 fps it
			// closes half the distance per frame.
			_Transform.position = Vector3.Lerp(_Transform.position, FPSWhalePlayer.GetInstance()._GoldPos.position, Time.deltaTime * 30.0f);
			_GoldTransform.eulerAngles = new Vector3(_GoldTransform.eulerAngles.x + 60.0f * Time.deltaTime, 0.0f, 0.0f);
			if (_GoldTransform.eulerAngles.x == 360.0f) {
				_GoldTransform.eulerAngles = Vector3.zero;	
			}
			if (Vector3.Distance(_Transform.position, FPSWhalePlayer.GetInstance()._GoldPos.position) < 0.5f) {
				GameObject.Destroy(gameObject); 
			}
		}
	}
}
