/*
 * Draws a ballistic arc from startPos while a teleport button is held, and on release moves the
 * player's root to the ground point the arc hits. On each held frame, Update sorts head pitch into
 * a LineType, CreatePointArray turns the pitch into radians, and SetPoints fills Points. Each
 * segment is then raycast against mask, and a ground hit places arrivePoint one unit above it,
 * turned away from startPos. The line is green when a move is allowed and red otherwise. hasPress,
 * doMove and hitInfo carry state from the drawing pass to the release check.
 */
using UnityEngine;

public class LineRendererTest : MonoBehaviour {
	//投掷重力
	public float G = 0.1f;
	//投掷力量
	public float Speed = 2.0f;
	public Transform startPos;

	//抛物线分辨率取整数（你的线段由多少个点连接）
	private int resolution = 30;
	public LayerMask mask;

	private float _time;
	private bool hasPress = false;
	private RaycastHit hitInfo;
	public float High = 1;
	private bool doMove;
	private Transform arrivePoint;
	private LineRenderer line;
	private Vector3[] Points;
	/// <summary>
	/// The world height of startPos plus 5, taken once in Awake. It is the constant term when
	/// solving for fall time, so it does not follow startPos afterwards.
	/// </summary>
	private float high;
	private float deg;
	private Quaternion qua;
	private LineType type;

	void Awake () {
		Points = new Vector3[resolution];
		// startPos must be assigned before Awake, or this throws.
		Vector3 leftPos = startPos.position;
		high = leftPos.y+5;
		print("high: "+high);
		
	}

	void Start () {
		// Requires an object named ArrivePoint in the scene; it stays hidden until an arc is
		// drawn.
		arrivePoint = GameObject.Find("ArrivePoint").transform;
		arrivePoint.gameObject.SetActive(false);
		line =  GetComponent<LineRenderer>();
		line.SetWidth(0.05f, 0.05f);
		line.SetVertexCount (resolution);
	}

	void Update () {
		if(MenuController.instance._currentGameMode != GameMode.Menu){
			// Gear VR fire starts aiming only when StaticManager.LookAvatarOrEyes is false.
			if (JoystickManager.isGearVR &&!StaticManager.LookAvatarOrEyes&& JoystickManager.GearVR_Fire_Down){
				hasPress = true;
			}

			if (!hasPress) {
				if ((Input.GetKeyDown(KeyCode.JoystickButton2) || Input.GetKeyDown(KeyCode.LeftControl))) {
					hasPress = true;
				}
			}

			if (hasPress) {
				line.enabled = true;
				
				//单位弧度计算
				deg = transform.localEulerAngles.x;
				// Keeps only the yaw part of the rotation so the arc turns with the head but stays
				// upright.
				qua = Quaternion.Euler(0,transform.eulerAngles.y,0);
				
				doMove = true;
				// localEulerAngles.x lies in [0,360). 340 to 360 (up to 20 degrees up) gives
				// Type_0, and 0 to 60 (down) gives Type_1. Anything else, for example 90, gives
				// Type_2 and starts with doMove false.
				if (deg > 340 && deg < 360) {
					type = LineType.Type_0;
				} else if (deg >= 0 && deg < 60) {
					type = LineType.Type_1;
				} else {
					type = LineType.Type_2;
					doMove = false;
				}
				
				CreatePointArray();
				
				// Walks the segments in order. A ground hit places arrivePoint, keeps doMove true
				// and stops the walk, while a hit on any other tag forbids the move. A segment
				// with no hit sets doMove false but the walk continues, so a later ground hit sets
				// it back to true. No hit anywhere leaves doMove false.
				if (doMove) {
					for (int i = 0; i < Points.Length-1; i++) {
						Debug.DrawRay(Points[i],Points[i+1]-Points[i],Color.red);
						Ray ray = new Ray (Points[i],Points[i+1]-Points[i]);
						float dis = Vector3.Distance (Points [i + 1], Points [i]);
						if (Physics.Raycast (ray, out hitInfo, dis,mask)) {
							if (hitInfo.collider.gameObject.tag == "ground") {
								if(hasPress && arrivePoint != null){
									arrivePoint.position = hitInfo.point+ Vector3.up * 1;
									arrivePoint.LookAt(startPos.position);
									arrivePoint.localEulerAngles = new Vector3(0,arrivePoint.localEulerAngles.y + 180,0);
									doMove = true;
								}
								break;
							} else {
								doMove = false;
								break;
							}
						} else {
							doMove = false;
						}
					}
				} else {
					// For a disallowed pitch, arrivePoint still follows the first ground hit, but
					// doMove stays false, so the line is red and the marker is then hidden.
					for (int i = 0; i < Points.Length-1; i++) {
						Debug.DrawRay(Points[i],Points[i+1]-Points[i],Color.red);
						Ray ray = new Ray (Points[i],Points[i+1]-Points[i]);
						float dis = Vector3.Distance (Points [i + 1], Points [i]);
						if (Physics.Raycast (ray, out hitInfo, dis,mask)) {
							if (hitInfo.collider.gameObject.tag == "ground") {
								if(hasPress && arrivePoint != null){
									arrivePoint.position = hitInfo.point+ Vector3.up * 1;
									arrivePoint.LookAt(startPos.position);
									arrivePoint.localEulerAngles = new Vector3(0,arrivePoint.localEulerAngles.y + 180,0);
									
								}
								break;
							} 
						}
					}
				}
				
				arrivePoint.gameObject.SetActive(true);
				//判断能否绘制
				if (doMove) {
					ChangeLineColor();
					arrivePoint.gameObject.SetActive(true);
				} else {
					ChangeLineColor(false);
					arrivePoint.gameObject.SetActive(false);
				}
				
				line.SetVertexCount (resolution);
				if (Points.Length > 0) {
					for (int i = 0; i < Points.Length; i++) {
						line.SetPosition (i, Points[i]);
					}
				}
			}
			if (hasPress) {
				// GearVR_Fire_Up is compared with zero, so any nonzero value counts as a release.
				if ((Input.GetKeyUp(KeyCode.JoystickButton2) || Input.GetKeyUp(KeyCode.LeftControl))||JoystickManager.GearVR_Fire_Up != 0) {
					//放开功能！！！。
					if (doMove) {
						// hitInfo comes from this frame's raycast pass, which ran above; when
						// doMove is true, the last hit stored is the ground hit. The root is
						// placed High above it.
						transform.root.position = hitInfo.point + Vector3.up * High;
					}
					hasPress = false;
					HideSign ();
				} 
			}

			
		}
	}

	/// <summary>
	/// Type_0 and Type_2 both use 360 - deg: for example, deg 350 gives 10 degrees, about 0.1745
	/// rad. Type_1 uses deg directly as the downward angle.
	/// </summary>
	void CreatePointArray() {
		float rad = 0;		//弧度的单位自己想，单位越大 打出去越短
		if (type == LineType.Type_2) {
			rad = (360 - deg) * Mathf.Deg2Rad;
		} else if (type == LineType.Type_0) {
			rad = (360 - deg) * Mathf.Deg2Rad;
		} else if (type == LineType.Type_1) {
			rad = deg * Mathf.Deg2Rad;
		}
		
		SetPoints(rad);
	}
	
	/// <summary>
	/// 绘制曲线
	/// </summary>
	public void DrawCurve(Vector3 p1, Vector3 p2) {
		// Sets vertex 0 to p1 and vertices 1 through resolution-2 to p2, and leaves the last
		// vertex as it was.
		int part = resolution + 1;
		float p = resolution;
		Vector3 p3 = p1;
		Vector3 p4 = Vector3.zero;
		for (int i = 1; i < resolution; i++) {
			p4 = p2;
			line.SetPosition (i - 1, p3);
			p3 = p4;
		}
	}
	
	private void ChangeLineColor(bool green = true) {
		Color color = Color.red;
		if (green) {
			color = Color.green;
		} else {
			color = Color.red;
		}
		// Alpha 0.3 applies to both ends, whichever color is chosen.
		color.a = 0.3f;
		line.SetColors (color, color);
	}
	
	/// <summary>
	/// 设置坐标的值
	/// </summary>
	/// <param name="rad">计算过的弧度值</param>
	void SetPoints(float rad) {
		// Each point is an offset (0, y, v) in the yaw-only frame qua. v is horizontal distance
		// and also serves as time, so horizontal speed is one unit.
		if (type == LineType.Type_0) {
			// The time to rise and return to launch height is 2·Speed·sin(rad)/G. For example,
			// Speed 2, rad 0.1745 and G 0.1 give about 6.95.
			_time = 2 * Speed * Mathf.Sin (rad) / G;
			float a = -0.5f * G;
			float b = -Speed * Mathf.Sin(rad);
			float c = high;
			
			// These are the roots of -0.5·G·t² - Speed·sin·t + high = 0, that is, the time to fall
			// a distance of high when moving downward at Speed·sin. With a negative and c
			// positive, only the larger root is positive, and it is added as the fall time.
			float k1 = (-b + Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
			float k2 = (-b - Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
			
			_time += k1 > k2 ? k1 : k2;
			
			float dltTime = _time / resolution;
			for (int i = 0 ; i < resolution; i++) {
				float v = dltTime * i;
				float y = Speed * Mathf.Sin (rad) * v - 0.5f * G * Mathf.Pow (v, 2);
				Points[i] =  startPos.position + qua * new Vector3(0,y ,v);
			}
		} else if (type == LineType.Type_1) {
			float a = -0.5f * G;
			float b = -1 * Speed * Mathf.Sin(rad);
			float c = high;
			
			float k1 = (-b + Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
			float k2 = (-b - Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
			
			// The arc starts downward, so the fall time alone is the whole flight.
			_time = k1 > k2 ? k1 : k2;
			
			float dltTime = _time / resolution;
			for (int i = 0 ; i < resolution; i++) {
				float v = dltTime * i;
				// y is the drop, Speed·sin·v + 0.5·G·v², and it is negated so the points go below
				// startPos.
				float y = Speed * Mathf.Sin (rad) * v + 0.5f * G * Mathf.Pow (v, 2);
				Points[i] = startPos.position + qua * new Vector3(0, -y, v);
			}
		} else if (type == LineType.Type_2) {
			// Same arc as Type_0; Update leaves doMove false for this type, so it is drawn red.
			_time = 2 * Speed * Mathf.Sin (rad) / G;
			
			float a = -0.5f * G;
			float b = -Speed * Mathf.Sin(rad);
			float c = high;
			
			float k1 = (-b + Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
			float k2 = (-b - Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
			
			_time += k1 > k2 ? k1 : k2;
			
			float dltTime = _time / resolution;
			for (int i = 0 ; i < resolution; i++) {
				float v = dltTime * i;
				float y = Speed * Mathf.Sin (rad) * v - 0.5f * G * Mathf.Pow (v, 2);
				Points[i] = startPos.position + qua * new Vector3 (0, y, v);
			}
		}
	}
	
	/// <summary>
	/// Hides the line and marker and clears doMove until the next held frame recomputes it.
	/// </summary>
	void HideSign() {
		doMove = false;
		arrivePoint.gameObject.SetActive(false);
		line.enabled = false;
	}
}
