/*
 * Lets the player aim by holding Space or joystick button 0 and teleport on release. Each frame a
 * forward ray looks for ground and shows a marker and a Bezier arc whose colour depends on
 * horizontal distance. Releasing moves the root transform to the hit point if the arc was green.
 * HideSign resets the marker, line and move flag.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour {
	private const float rayLength = 30;
	/// <summary>
	/// Horizontal distances up to this give a green arc and allow the move; longer ones, up to
	/// farLength, draw a red arc and do not.
	/// </summary>
	private const float canMoveLength = 15;
	private const float farLength = 30;


	private const float G = 10; 	//重力加速度
	private const float Speed = 10; 	//水平速度

	//mask可供选择的碰撞层
	public LayerMask mask;

	private Transform rayPoint;
	private Transform arrivePoint;
	private BezierCurve bezier;
	private RaycastHit hitInfo;
	private LineRenderer line;
	private bool hasPress = false;
	private float land_y;
	private bool doMove = false;
	public bool enable = true;

	void Awake () {
		rayPoint = transform.FindChild ("RayPoint");
		arrivePoint = GameObject.Find ("ArrivePoint").transform;
	}
		
	// Use this for initialization
	void Start () {
		// The public enable field decides at start whether this component runs Update at all.
		enabled = enable;
		bezier = GetComponent<BezierCurve> ();
		line = GetComponent<LineRenderer> ();
		if (arrivePoint != null) {
			arrivePoint.gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {

		//射线
		Vector3 forward = transform.TransformDirection (Vector3.forward) * rayLength;
		Debug.DrawRay (transform.position, forward, Color.green);

		if (Input.GetKeyDown (KeyCode.Joystick1Button0) || Input.GetKeyDown (KeyCode.Space)) {
			hasPress = true;
		}

		//开始发射射线
		Ray ray = new Ray (transform.position, transform.forward);
		if (Physics.Raycast(ray, out hitInfo, rayLength, mask)) {
			if (hitInfo.collider.gameObject.tag == "ground") {
				//锁定落点高度
				land_y = hitInfo.point.y;
				//点击、画出曲线还有小红点
				if (hasPress) {
					if (arrivePoint != null) {
						arrivePoint.gameObject.SetActive (true);
						arrivePoint.position = hitInfo.point + Vector3.up*1f;
					}
					// Setting the start to the hit's height makes dist purely horizontal; a hit 12
					// units ahead gives length 3 and a green arc, while one 20 units ahead gives a
					// red arc.
					Vector3 jump_from = transform.position;
					jump_from.y = hitInfo.point.y;
					float dist = Vector3.Distance (jump_from, hitInfo.point);
					float length = dist * 0.25f;
					if (dist <= canMoveLength) {
						DrawCurve (rayPoint.position, hitInfo.point, length, Color.green);
						doMove = true;
					} else if (dist < farLength){
						DrawCurve (rayPoint.position, hitInfo.point, length, Color.red);
						doMove = false;
					}else {
						doMove = false;
					}
				}
			} else {
				//射到东西了，就不画曲线
				if (hasPress) {
					CanotMove ();
				}
			}
		} else {
			//是空气，也得结束
			if (hasPress) {
				CanotMove ();
			}
		}
		//结束
		if (hasPress) {
			if (Input.GetKeyUp (KeyCode.Joystick1Button0) || Input.GetKeyUp (KeyCode.Space)) {
				if (doMove) {
					// hitInfo here is this frame's ground hit, because a frame without one has
					// already cleared doMove through CanotMove.
					transform.root.position = hitInfo.point + Vector3.up * 0.1f;
				}
				hasPress = false;
				HideSign ();
			}
		}
	}

	//移动结束
	void HideSign () {
		doMove = false;
		arrivePoint.gameObject.SetActive (false);
		line.enabled = false;
	}

	//不能移动
	void CanotMove () {
		HideSign ();
	}

	//画曲线
	void DrawCurve(Vector3 start,Vector3 end,float length,Color color){
		line.enabled = true;
		line.SetColors (color, color);
		bezier.points [0].position = start;
		// The start handle points backward from rayPoint's local position by length, tilted 10
		// degrees about X, and handle2 mirrors it; the end point's handles are zero.
		bezier.points [0].handle1 = (Quaternion.Euler (-10, 0, 0) * (rayPoint.localPosition + new Vector3 (0, 0, -1) * length));
		bezier.points [0].handle2 = bezier.points [0].handle1 * -1;
		bezier.points [1].position = end;
		bezier.points [1].handle1 = Vector3.zero;
		bezier.points [1].handle2 = Vector3.zero;
	}


}
