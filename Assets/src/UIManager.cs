using UnityEngine;

#pragma warning disable 168, 219, 414

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Set to the newest instance in Awake; other classes reach this manager through it.
	/// </summary>
	public static UIManager instance;
	public GameObject ChangeEquipment_CSP;//盾牌装备UI界面
	/// <summary>
	/// Each pointstate_ object is the 'new' marker for one part; CheckNew shows it and
	/// CloseCE_point hides all six.
	/// </summary>
	public GameObject pointstate_CSP;
	public GameObject ChangeEquipment_CXP;//自动装备UI界面
	public GameObject pointstate_CXP;
	public GameObject ChangeEquipment_LD;//引擎装备UI界面
	public GameObject pointstate_LD;
	public GameObject ChangeEquipment_CF;//发射装备UI界面
	public GameObject pointstate_CF;
	public GameObject ChangeEquipment_CT;//后备装备UI界面
	public GameObject pointstate_CT;
	public GameObject ChangeEquipment_PJP;//外壳装备UI界面
	public GameObject pointstate_PJP;

	/// <summary>
	/// Each point's name must carry its part number as the third underscore-separated field, such
	/// as a name like CE_point_5 for part 5; OpenCE_point parses it with int.Parse and throws on
	/// any other form.
	/// </summary>
	public GameObject[] ChangeEquipment_points;

	/// <summary>
	/// Incremented by ChangeCF, ChangeCXP, ChangeCT, ChangeCSP and ChangeLD;
	/// UpgradeLevelTalkingAndWarshipManager reads it to decide when the portal opens.
	/// </summary>
	public int currentEquipPoint;                                           //当前流程中当前点位

	/// <summary>
	/// Assigned only in Awake, and only outside the three listed scenes; in those scenes it stays
	/// null, so the Change methods cannot reach a ship there.
	/// </summary>
	[HideInInspector]
	public PlayerBattle_ship pbs;

	public bool isaction = false;
	public bool isNpc = false;
	/// <summary>
	/// Set true by every OpenCE_ method and back to false by every Change method.
	/// </summary>
	public bool closePoint = false;

	// Use this for initialization
	void Awake()
	{
		// Awake runs before any Start in the scene, so UpgradeLevelTalkingAndWarshipManager.Start
		// can already use UIManager.instance.
		instance = this;
		if (Application.loadedLevelName != "GameStart_Captainroom"
			&& Application.loadedLevelName != "SelectScene"
			&& Application.loadedLevelName != "CaptianRoom_01")
		{
			// Find takes a hierarchy path, so the ship must be Ship_1_Player under
			// Ship_ChangeEquit; if Find returns null, GetComponent throws here.
			pbs = GameObject.Find("Ship_ChangeEquit/Ship_1_Player").GetComponent<PlayerBattle_ship>();

		}

	}
	//在Awake之后执行
	void Start()
	{
		ChangeEquipment_CSP.SetActive(false);//关闭UI界面                                                                             
		ChangeEquipment_CXP.SetActive(false);//关闭UI界面
		ChangeEquipment_CT.SetActive(false);//关闭UI界面
		ChangeEquipment_CF.SetActive(false);//关闭UI界面
		ChangeEquipment_LD.SetActive(false);//关闭UI界面
		ChangeEquipment_PJP.SetActive(false);//关闭UI界面
		// Shows the points of every part the player owns, which also lights their 'new' markers.
		OpenCE_point(0);
	}

	// Update is called once per frame
	void Update()
	{
		// Does the same reset as InitUI but leaves any pending InitUI scheduled.
		if (Input.GetKeyDown(KeyCode.I) || Input.GetKeyDown(KeyCode.Joystick1Button1))
		{
			CloseCE();
			OpenCE_point(0);
		}
		if (JoystickManager.isGearVR)
		{
			// Any of the four swipe directions counts; every other GearVR_Direction value does
			// nothing.
			if (JoystickManager.GearVR_Direction == JoystickManager.SwipeDirection.DOWN ||
				JoystickManager.GearVR_Direction == JoystickManager.SwipeDirection.UP ||
				JoystickManager.GearVR_Direction == JoystickManager.SwipeDirection.LEFT ||
				JoystickManager.GearVR_Direction == JoystickManager.SwipeDirection.RIGHT)
			{
				CloseCE();
				OpenCE_point(0);
			}
		}
	}
	/// <summary>
	/// Scheduled by each OpenCE_ method with Invoke, so an open panel closes by itself after three
	/// seconds.
	/// </summary>
	void InitUI()
	{
		CloseCE();
		OpenCE_point(0);
	}

	#region 打开ui界面
	//打开ui界面发射装备
	public void OpenCE_CF()
	{
		closePoint = true;

		// Cancelling first means a second open within three seconds restarts the timer, so an
		// earlier InitUI cannot close this panel early.
		CancelInvoke("InitUI");
		CloseCE();
		// Hides all points and markers while the panel is up; InitUI, a reset or a Change method
		// shows them again.
		CloseCE_point();
		ChangeEquipment_CF.SetActive(true);
		ChangeEquipment_CF.GetComponent<Animator>().SetBool("open", true);
		foreach (Transform child in ChangeEquipment_CF.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			// Only owned items (id + "have" nonzero) with a nonzero id are updated; other children
			// keep their current state.
			if (null != rayfocus && PlayerPrefs.GetInt(rayfocus.equitid + "have") != 0)
			{
				if (rayfocus.equitid != 0)
				{
					if (rayfocus.equitid == PlayerPrefs.GetInt("Player_CF"))
					{
						rayfocus.equitthis.SetActive(true);

					}
					else
					{
						rayfocus.equitthis.SetActive(false);
					}
					// The equipped item's collider is turned off so it cannot be picked again,
					// while other owned items stay selectable.
					child.gameObject.GetComponent<BoxCollider>().enabled = (rayfocus.equitid == PlayerPrefs.GetInt("Player_CF")) ? false : true;
				}
			}
		}

		AudioEffectManager.Instance.PlayUiSound("ok");
		// Closes the panel and shows the points again after three seconds, unless another open
		// cancels it first.
		Invoke("InitUI", 3);
	}
	//尾推装备
	public void OpenCE_CT()
	{
		// Same steps as OpenCE_CF, with panel CT and key Player_CT.
		closePoint = true;

		CancelInvoke("InitUI");
		CloseCE();
		CloseCE_point();
		ChangeEquipment_CT.SetActive(true);
		ChangeEquipment_CT.GetComponent<Animator>().SetBool("open", true);
		foreach (Transform child in ChangeEquipment_CT.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus && PlayerPrefs.GetInt(rayfocus.equitid + "have") != 0)
			{
				if (rayfocus.equitid != 0)
				{
					if (rayfocus.equitid == PlayerPrefs.GetInt("Player_CT"))
					{
						rayfocus.equitthis.SetActive(true);

					}
					else
					{
						rayfocus.equitthis.SetActive(false);
					}
					child.gameObject.GetComponent<BoxCollider>().enabled = (rayfocus.equitid == PlayerPrefs.GetInt("Player_CT")) ? false : true;
				}
			}
		}

		AudioEffectManager.Instance.PlayUiSound("ok");
		Invoke("InitUI", 3);
	}
	//盾牌装备
	public void OpenCE_CSP()
	{
		// Same steps as OpenCE_CF, with panel CSP and key Player_CSP.
		closePoint = true;

		CancelInvoke("InitUI");
		CloseCE();
		CloseCE_point();
		ChangeEquipment_CSP.SetActive(true);


		ChangeEquipment_CSP.GetComponent<Animator>().SetBool("open", true);
		foreach (Transform child in ChangeEquipment_CSP.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus && PlayerPrefs.GetInt(rayfocus.equitid + "have") != 0)
			{
				if (rayfocus.equitid != 0)
				{
					if (rayfocus.equitid == PlayerPrefs.GetInt("Player_CSP"))
					{
						rayfocus.equitthis.SetActive(true);

					}
					else
					{
						rayfocus.equitthis.SetActive(false);
					}
					child.gameObject.GetComponent<BoxCollider>().enabled = (rayfocus.equitid == PlayerPrefs.GetInt("Player_CSP")) ? false : true;
				}
			}
		}

		AudioEffectManager.Instance.PlayUiSound("ok");
		Invoke("InitUI", 3);
	}
	//飞翼装备
	public void OpenCE_CXP()
	{
		// Same steps as OpenCE_CF, with panel CXP and key Player_CXP.
		closePoint = true;

		CancelInvoke("InitUI");
		CloseCE();
		CloseCE_point();
		ChangeEquipment_CXP.SetActive(true);
		ChangeEquipment_CXP.GetComponent<Animator>().SetBool("open", true);
		foreach (Transform child in ChangeEquipment_CXP.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus && PlayerPrefs.GetInt(rayfocus.equitid + "have") != 0)
			{
				if (rayfocus.equitid != 0)
				{
					if (rayfocus.equitid == PlayerPrefs.GetInt("Player_CXP"))
					{
						rayfocus.equitthis.SetActive(true);
					}
					else
					{
						rayfocus.equitthis.SetActive(false);
					}
					child.gameObject.GetComponent<BoxCollider>().enabled = (rayfocus.equitid == PlayerPrefs.GetInt("Player_CXP")) ? false : true;
				}
			}
		}

		AudioEffectManager.Instance.PlayUiSound("ok");
		Invoke("InitUI", 3);
	}
	//电力装备
	public void OpenCE_LD()
	{
		// Same steps as OpenCE_CF, with panel LD and key Player_LD.
		closePoint = true;

		CancelInvoke("InitUI");
		CloseCE();
		CloseCE_point();
		ChangeEquipment_LD.SetActive(true);
		ChangeEquipment_LD.GetComponent<Animator>().SetBool("open", true);
		foreach (Transform child in ChangeEquipment_LD.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus && PlayerPrefs.GetInt(rayfocus.equitid + "have") != 0)
			{
				if (rayfocus.equitid != 0)
				{
					if (rayfocus.equitid == PlayerPrefs.GetInt("Player_LD"))
					{
						rayfocus.equitthis.SetActive(true);
					}
					else
					{
						rayfocus.equitthis.SetActive(false);
					}
					child.gameObject.GetComponent<BoxCollider>().enabled = (rayfocus.equitid == PlayerPrefs.GetInt("Player_LD")) ? false : true;
				}
			}
		}

		AudioEffectManager.Instance.PlayUiSound("ok");
		Invoke("InitUI", 3);
	}
	//火箭装备
	public void OpenCE_PJP()
	{
		// Same steps as OpenCE_CF, with panel PJP and key Player_PJP.
		closePoint = true;

		CancelInvoke("InitUI");
		CloseCE();
		CloseCE_point();
		ChangeEquipment_PJP.SetActive(true);
		ChangeEquipment_PJP.GetComponent<Animator>().SetBool("open", true);
		foreach (Transform child in ChangeEquipment_PJP.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus && PlayerPrefs.GetInt(rayfocus.equitid + "have") != 0)
			{
				if (rayfocus.equitid != 0)
				{
					if (rayfocus.equitid == PlayerPrefs.GetInt("Player_PJP"))
					{
						rayfocus.equitthis.SetActive(true);
					}
					else
					{
						rayfocus.equitthis.SetActive(false);
					}
					child.gameObject.GetComponent<BoxCollider>().enabled = (rayfocus.equitid == PlayerPrefs.GetInt("Player_PJP")) ? false : true;
				}
			}
		}

		AudioEffectManager.Instance.PlayUiSound("ok");
		Invoke("InitUI", 3);
	}
	#endregion

	//隐藏ui界面
	public void CloseCE()
	{
		// Closes panels only through the Animator's open flag and never calls SetActive(false)
		// itself.
		if (ChangeEquipment_CT.activeSelf)
		{
			ChangeEquipment_CT.GetComponent<Animator>().SetBool("open", false);//关闭ui界面
		}
		if (ChangeEquipment_CF.activeSelf)
		{
			ChangeEquipment_CF.GetComponent<Animator>().SetBool("open", false);//关闭ui界面
		}
		if (ChangeEquipment_CSP.activeSelf)
		{
			ChangeEquipment_CSP.GetComponent<Animator>().SetBool("open", false);//关闭ui界面
		}
		if (ChangeEquipment_CXP.activeSelf)
		{
			ChangeEquipment_CXP.GetComponent<Animator>().SetBool("open", false);//关闭ui界面
		}
		// Only PJP and LD are checked for null; the other four panels must be assigned.
		if (null != ChangeEquipment_PJP && ChangeEquipment_PJP.activeSelf)
		{
			ChangeEquipment_PJP.GetComponent<Animator>().SetBool("open", false);//关闭ui界面
		}
		if (null != ChangeEquipment_LD && ChangeEquipment_LD.activeSelf)
		{
			ChangeEquipment_LD.GetComponent<Animator>().SetBool("open", false);//关闭ui界面
		}

		// Plays even when no panel was open, and each OpenCE_ method calls this before playing its
		// own "ok" sound.
		AudioEffectManager.Instance.PlayUiSound("back");
	}
	//打开流程点位
	public void OpenCE_point(int i)
	{
		// Only activates points; a point whose part the player does not own keeps whatever state
		// it already had.
		for (int count = 0; count < ChangeEquipment_points.Length; count++)
		{
			// For example, a point named CE_point_5 gives part 5 and is shown if CheckHave(5)
			// finds an owned item of that part.
			if (CheckHave(int.Parse((ChangeEquipment_points[count].name.Split(new char[] { '_' }))[2])))
			{
				ChangeEquipment_points[count].SetActive(true);
			}
		}
	}

	private bool CheckHave(int part)
	{
		bool haveone = false;
		// Walks every template instead of stopping at the first match, so CheckNew sees each owned
		// item of the part.
		foreach (int key in LocalData.EquitTempleteDataArray.Keys)
		{
			EquitTemplete et = LocalData.EquitTempleteDataArray[key];
			if (et.part == part)
			{
				// Ownership here means exactly 1, while the OpenCE_ methods accept any nonzero
				// value.
				if (PlayerPrefs.GetInt(key + "have") == 1)
				{
					CheckNew(key, part);
					haveone = true;
				}
			}
		}


		return haveone;
	}

	private void CheckNew(int id, int part)
	{
		// Maps part numbers to markers: 2 to CSP, 3 to CXP, 4 to CT, 5 to CF, 6 to LD and 8 to
		// PJP; any other part shows no marker.
		switch (part)
		{
			case 2:
				// A marker shows when an owned id is higher than the equipped one: owning id 12
				// with Player_CSP at 10 lights it, and with the key unset GetInt returns 0, so any
				// positive owned id does.
				if (id > PlayerPrefs.GetInt("Player_CSP"))
				{
					pointstate_CSP.SetActive(true);
				}
				break;
			case 3:
				if (id > PlayerPrefs.GetInt("Player_CXP"))
				{
					pointstate_CXP.SetActive(true);
				}
				break;
			case 4:
				if (id > PlayerPrefs.GetInt("Player_CT"))
				{
					pointstate_CT.SetActive(true);
				}
				break;
			case 5:
				if (id > PlayerPrefs.GetInt("Player_CF"))
				{
					pointstate_CF.SetActive(true);
				}
				break;
			case 6:
				if (id > PlayerPrefs.GetInt("Player_LD"))
				{
					pointstate_LD.SetActive(true);
				}
				break;
			case 8:
				if (id > PlayerPrefs.GetInt("Player_PJP"))
				{
					pointstate_PJP.SetActive(true);
				}
				break;
			default:
				break;
		}
	}



	public bool isOpenCE_point(int i)
	{
		// i must be a valid index into ChangeEquipment_points, or the array access throws.
		if (ChangeEquipment_points[i].activeSelf)
		{
			return true;
		}
		else
			return false;
	}
	//关闭流程点位
	public void CloseCE_point()
	{
		// Also called by UpgradeLevelTalkingAndWarshipManager when it opens the portal.
		for (int count = ChangeEquipment_points.Length, i = 0; i < count; i++)
		{
			ChangeEquipment_points[i].SetActive(false);
		}
		print("关闭NEW");
		pointstate_CSP.SetActive(false);
		pointstate_CXP.SetActive(false);
		pointstate_CT.SetActive(false);
		pointstate_CF.SetActive(false);
		pointstate_LD.SetActive(false);
		pointstate_PJP.SetActive(false);
	}
	//切换装备火箭
	public void ChangeCF(int id)
	{
		// The loop below reads Player_CF after this call returns, so the highlight follows
		// whatever value the ship call stored.
		pbs.ChangeCF(id, true);
		foreach (Transform child in ChangeEquipment_CF.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus)
			{
				// Unlike the OpenCE_ loops, this touches every RayFocus child, owned or not, and
				// leaves colliders unchanged.
				if (rayfocus.equitid == PlayerPrefs.GetInt("Player_CF"))
				{
					rayfocus.equitthis.SetActive(true);
				}
				else
				{
					rayfocus.equitthis.SetActive(false);
				}
			}
		}
		currentEquipPoint++;
		closePoint = false;
		// Shows the points and markers that were hidden when the panel opened; the panel itself
		// stays until InitUI or a reset closes it.
		OpenCE_point(2);

		if (null != instance)
		{
			AudioEffectManager.Instance.PlayUiSound("ChangeEquit");
		}
	}
	//切换装备自动
	public void ChangeCXP(int id)
	{
		// StartCoroutine runs ChangeCXP up to its first yield before returning, so the loop below
		// sees what it stored by then.
		StartCoroutine(pbs.ChangeCXP(id, true));

		foreach (Transform child in ChangeEquipment_CXP.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus)
			{
				if (rayfocus.equitid == PlayerPrefs.GetInt("Player_CXP"))
				{
					rayfocus.equitthis.SetActive(true);
				}
				else
				{
					rayfocus.equitthis.SetActive(false);
				}
			}
		}
		currentEquipPoint++;
		closePoint = false;
		OpenCE_point(1);

		if (null != instance)
		{
			AudioEffectManager.Instance.PlayUiSound("ChangeEquit");
		}
	}
	//切换装备后推
	public void ChangeCT(int id)
	{
		// Same steps as ChangeCF, with panel CT and key Player_CT.
		pbs.ChangeCT(id, true);
		foreach (Transform child in ChangeEquipment_CT.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus)
			{
				if (rayfocus.equitid == PlayerPrefs.GetInt("Player_CT"))
				{
					rayfocus.equitthis.SetActive(true);
				}
				else
				{
					rayfocus.equitthis.SetActive(false);
				}
			}
		}
		currentEquipPoint++;
		closePoint = false;
		OpenCE_point(0);

		if (null != instance)
		{
			AudioEffectManager.Instance.PlayUiSound("ChangeEquit");
		}
	}
	//切换装备护盾
	public void ChangeCSP(int id)
	{
		// Same steps as ChangeCF, with panel CSP and key Player_CSP.
		pbs.ChangeCSP(id, true);
		foreach (Transform child in ChangeEquipment_CSP.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus)
			{
				if (rayfocus.equitid == PlayerPrefs.GetInt("Player_CSP"))
				{
					rayfocus.equitthis.SetActive(true);
				}
				else
				{
					rayfocus.equitthis.SetActive(false);
				}
			}
		}
		currentEquipPoint++;
		closePoint = false;
		OpenCE_point(5);

		if (null != instance)
		{
			AudioEffectManager.Instance.PlayUiSound("ChangeEquit");
		}
	}
	//切换装备发电机
	public void ChangeLD(int id)
	{
		pbs.ChangeLD(id, true);
		foreach (Transform child in ChangeEquipment_LD.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus)
			{
				if (rayfocus.equitid == PlayerPrefs.GetInt("Player_LD"))
				{
					rayfocus.equitthis.SetActive(true);
				}
				else
				{
					rayfocus.equitthis.SetActive(false);
				}
			}
		}
		currentEquipPoint++;
		// Of these methods, only ChangeLD sets this flag; while it is still 0,
		// UpgradeLevelTalkingAndWarshipManager opens the portal at step 4.
		PlayerPrefs.SetInt("changeequit_finish", 1);
		closePoint = false;
		OpenCE_point(3);

		if (null != instance)
		{
			AudioEffectManager.Instance.PlayUiSound("ChangeEquit");
		}
	}
	//切换装备外骨骼
	public void ChangePJP(int id)
	{
		// Runs as a coroutine like ChangeCXP, and unlike the other Change methods it leaves
		// currentEquipPoint unchanged.
		StartCoroutine(pbs.ChangePJP(id, true));

		foreach (Transform child in ChangeEquipment_PJP.transform)
		{
			RayFocus rayfocus = child.GetComponent<RayFocus>();
			if (null != rayfocus)
			{
				if (rayfocus.equitid == PlayerPrefs.GetInt("Player_PJP"))
				{
					rayfocus.equitthis.SetActive(true);
				}
				else
				{
					rayfocus.equitthis.SetActive(false);
				}
			}
		}

		closePoint = false;
		OpenCE_point(4);

		if (null != instance)
		{
			AudioEffectManager.Instance.PlayUiSound("ChangeEquit");
		}
	}
}
