/*
 * Represents a ship whose part models, firing and debuffs are driven by equipment ids. Awake loads
 * the firing sounds and highlight materials and finds fixed child transforms. Each Change method
 * looks up a template in LocalData.EquitTempleteDataArray and clears the part's mount. It then
 * attaches the template's fight model in the War state or its show model in the Task state, caches
 * transforms found on that model, records the id and optionally saves it to PlayerPrefs. The Fire
 * methods take projectiles and effects from CacheManager and copy the ship's stat fields onto
 * them. Deceleration and BruningBuff apply timed effects to movement speed and Hp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts.Chat;

/// <summary>
/// Awake looks up children by path from this object's transform, so the ship prefab must contain
/// Beattack_point, Ship_1_box/Taril_position and Front.
/// </summary>
public class Battle_Ship : MonoBehaviour
{
    /// <summary>
    /// Equipment id of each fitted part, written by the matching Change method after a swap. The
    /// Fire methods copy these ids onto projectiles as equitid. Fire_HYT and Fire_XZP return at
    /// once while their id is 0.
    /// </summary>
    public int CXPid;
    public int CSPid;
    public int CFid;
    public int CTid;
    public int ZPid;
    public int LDid;
    public int XZPid;
    public int PJPid;
    public int HYTid;

    /// <summary>
    /// BruningBuff subtracts from Hp once per tick.
    /// </summary>
    public int Hp;
    public int defense;
    public float Movespeed;
	public float Rotspeed;

    [HideInInspector] public bool buffslow;//是否减速
    /// <summary>
    /// True only while BruningBuff's burn loop runs; buffslow plays the same role for Deceleration.
    /// </summary>
    [HideInInspector] public bool buffburn;
    //ship 当前部件beizhuangzai points
    [HideInInspector]public Transform Ship_CT_Point;
    [HideInInspector]public Transform Ship_CF_Point;
    [HideInInspector]public Transform Ship_CXP_Point;
    [HideInInspector]public Transform Ship_CSP_Point;
    /// <summary>
    /// In War, ChangeCT reassigns these five from the new hull model, so they follow every hull
    /// swap.
    /// </summary>
    [HideInInspector]public Transform Ship_LD_Point;
    [HideInInspector]public Transform Ship_PJP_Left_Point;
    [HideInInspector]public Transform Ship_PJP_Right_Point;
    [HideInInspector]public Transform Ship_XZP_Point_Right;
    [HideInInspector]public Transform Ship_XZP_Point_Left;
    [HideInInspector]public Transform Ship_HYT_Point;
    [HideInInspector]public Transform Beattack_point;//上炸弹的地方,船长室
    /// <summary>
    /// ChangeCT sets this from the hull's Camera child in both War and Task.
    /// </summary>
    [HideInInspector]public Transform Camera_point;
    [HideInInspector]public Transform Trail;
    [HideInInspector]public Transform Range_csp;
    /// <summary>
    /// Found in Awake at Front directly under the ship root.
    /// </summary>
    [HideInInspector]public Transform Front_point;
    /// <summary>
    /// Muzzles of the current War model from ChangeCXP, taken from the direct children of its L and
    /// R nodes. Each change clears both lists first. Fire_CXP fires exactly one shell per entry.
    /// </summary>
    [HideInInspector]public List<Transform> CXP_L;
	[HideInInspector]public List<Transform> CXP_R;
    //ship 当前部件数据
    [HideInInspector]public int Attack_CXP; 
	[HideInInspector]public int Attack_ZP; 
	[HideInInspector]public int Attack_CSP;
    [HideInInspector]public int Attack_LD;
    [HideInInspector]public int Attack_HYT;
    [HideInInspector]public int Attack_PJP;

	/// <summary>
	/// These are used as launch speeds: fireforce_CXP and fireforce_ZP in Fire_CXP, and
	/// attackdistance_LD in Fire_LD. radius_PJP and bulletnum_PJP set the scatter and the shell
	/// count in Fire_PJP.
	/// </summary>
	[HideInInspector]public float attackdistance_CXP;
	[HideInInspector]public float fireforce_CXP; 
	[HideInInspector]public float fireforce_ZP; 
	[HideInInspector]public float attackdistance_ZP; 
	[HideInInspector]public float attackdistance_CSP; 
	[HideInInspector]public float attackdistance_LD;
    [HideInInspector]public float attackdistance_PJP;
	[HideInInspector]public float radius_PJP;
	[HideInInspector]public float bulletnum_PJP;
    public float UpPower = 250;

    /// <summary>
    /// The current part instances, replaced by the Change methods. ShipChangeMetaril and
    /// ShipDefaultMaterial reach into the first child of CT_mesh, CF_mesh, CXP_mesh and CSP_mesh.
    /// </summary>
    [HideInInspector] public GameObject CT_mesh;
    [HideInInspector] public GameObject CF_mesh;
    [HideInInspector]public GameObject CXP_mesh;
    [HideInInspector] public GameObject CSP_mesh;
    [HideInInspector] public GameObject HYT_mesh;
    public GameObject LD_mesh;
    /// <summary>
    /// The Point child of the War LD model, set by ChangeLD.
    /// </summary>
    [HideInInspector] public GameObject LD_mesh_point;

    /// <summary>
    /// Each side keeps the mortar model together with its Base and Base/Barrel/spawn objects.
    /// ChangePJP's War branch assigns all three at once.
    /// </summary>
    [HideInInspector] public GameObject PJP_mesh_Right;
    [HideInInspector] public GameObject PJP_mesh_Right_B;
    [HideInInspector] public GameObject PJP_mesh_Right_C;

    [HideInInspector] public GameObject PJP_mesh_Left;
     [HideInInspector] public GameObject XZP_mesh_Right;
     [HideInInspector] public GameObject XZP_mesh_Left;
     /// <summary>
     /// The R and L transforms that sit under the XZP mounts. ChangeXZP keeps them when it clears
     /// those mounts.
     /// </summary>
     [HideInInspector] public GameObject XZP_Left_Point;
     [HideInInspector] public GameObject XZP_Right_Point;
    [HideInInspector]public GameObject PJP_mesh_Left_B;
    [HideInInspector]public GameObject PJP_mesh_Left_C;

    /// <summary>
    /// The Animator on the hull's chuanduo child, assigned by ChangeCT in both states.
    /// </summary>
    [HideInInspector]public Animator ChuanDuoAni;
    [HideInInspector]public Material jihuomat;
    [HideInInspector]public Material selectmat;
    /// <summary>
    /// Shared materials saved from CT, CF, CXP and CSP, in that order. The array is non-null only
    /// between ShipChangeMetaril and ShipDefaultMaterial. That is what stops a second highlight
    /// from saving the highlight material as the default.
    /// </summary>
    Material[] defaultmats;
    /// <summary>
    /// ChangeCF assigns this only in Task and then copies it into CF_mesh.
    /// </summary>
    [HideInInspector]public GameObject mycf;
    /// <summary>
    /// Resource names appended to Ship/Bullet/ and Ship/Effects_Bullet/ to form CacheManager keys
    /// in the Fire methods. Fire_CSP uses the CSP template's BulletName instead.
    /// </summary>
    [HideInInspector]public string BulletName_cxp;
    [HideInInspector]public string BulleteffectName_cxp;
    [HideInInspector]public string BulletName_ld;
    [HideInInspector]public string BulleteffectName_ld;
    [HideInInspector]public string BulletName_ZP;
    [HideInInspector]public string BulleteffectName_ZP;
    [HideInInspector]public string BulletName_HYT;
    [HideInInspector]public string BulleteffectName_HYT;
    [HideInInspector]public string BulletName_PJP;
    [HideInInspector]public string BulleteffectName_PJP;
    [HideInInspector]public float UpPower_LD;
    /// <summary>
    /// Deceleration scales this component's MoveSpeed down and then back up.
    /// </summary>
    [HideInInspector] public ShipMove movescript;
    /// <summary>
    /// The LD range marker, found on the hull by ChangeCT and hidden there.
    /// </summary>
    [HideInInspector] public Transform Ld_range;
    /// <summary>
    /// ChangeSeaMan reads this field from the PlayerBattle_ship component on
    /// StateManager.instance.myship, not from this instance.
    /// </summary>
    [HideInInspector] public Transform VRCentertra;
 	/// <summary>
 	/// These are found under the CDUI child of the War CXP model (ChangeCXP) and the War LD model
 	/// (ChangeLD).
 	/// </summary>
 	[HideInInspector] public Transform CXP_Left_CDui;
    [HideInInspector] public Transform CXP_Right_CDui;
    [HideInInspector] public Transform LD_CDui;

	/// <summary>
	/// Filled in Awake with the three KaiHuo clips at indices 0 to 2. Fire_CXP picks one of these
	/// indices at random.
	/// </summary>
	List<AudioClip> cxpAudioClips = new List<AudioClip>();
	AudioClip ac_cxp_1;
	AudioClip ac_cxp_2;
	AudioClip ac_cxp_3;	
	AudioClip ac_ld;
	AudioClip ac_pjp;

	/// <summary>
	/// ChangeCT finds this under the War hull as jiantou.
	/// </summary>
	public Transform jiantou;
    //时间
    public float timer;
    /// <summary>
    /// The TextMesh on the War hull's time child, found by ChangeCT.
    /// </summary>
    public TextMesh timerTextMesh;

	/// <summary>
	/// The Hero_JK_dead_01 object on the War hull, which ChangeCT hides as soon as the hull is
	/// built.
	/// </summary>
	public GameObject jackbodyobj;
    public AudioSource mysource;
    public int parameterforce = 30;
    /// <summary>
    /// The template looked up by the most recent Change call; every Change call overwrites it.
    /// Fire_CSP, Deceleration and BruningBuff declare their own local et instead of using this
    /// field.
    /// </summary>
    private EquitTemplete et;
	/// <summary>
	/// The crew mount points, rebuilt by ChangeCT in War from the hull's Char children.
	/// ChangeSeaMan matches them by name.
	/// </summary>
	public List<Transform> SeaMans;
	/// <summary>
	/// A subclass that overrides this must call the base version, or the clips, materials and child
	/// lookups below stay unset. A resource that fails to load leaves its field null because of the
	/// as cast.
	/// </summary>
	public virtual void Awake()
    {
		ac_cxp_1 = Resources.Load("Audios/Ship/KaiHuo01")as AudioClip;
		cxpAudioClips.Add(ac_cxp_1);
		ac_cxp_2 = Resources.Load("Audios/Ship/KaiHuo02")as AudioClip;
		cxpAudioClips.Add(ac_cxp_2);
		ac_cxp_3 = Resources.Load("Audios/Ship/KaiHuo03")as AudioClip;
		cxpAudioClips.Add(ac_cxp_3);
		ac_ld = Resources.Load("Audios/Ship/Bomb_LD")as AudioClip;
		ac_pjp = Resources.Load("Audios/Ship/Bomb_HYD")as AudioClip;
		// This is null when the object has no AudioSource. Fire_CXP, Fire_LD and Fire_PJP test it
		// before playing a sound.
		mysource = GetComponent<AudioSource>();
	   jihuomat = Resources.Load("Materials/ship_effects_r") as Material;
       selectmat = Resources.Load("Materials/ship_effects_b") as Material;
       // Trail starts hidden.
       Beattack_point = transform.FindChild("Beattack_point");
       Trail = transform.FindChild("Ship_1_box/Taril_position");
       Trail.gameObject.SetActive(false);
       Front_point=transform.FindChild("Front");
       
    }

	void Start ()
	{
		
    }

    /// <summary>
    /// A hook for subclasses; the base version does nothing.
    /// </summary>
    public virtual void Init()
    {

    }

    /// <summary>
    /// In War no model is spawned here, so CF_mesh keeps whatever mycf last held.
    /// </summary>
    public void ChangeCF(int id,bool issave)
    {
        // Id 0 means no change: nothing is destroyed, saved or recorded.
        if (id == 0) return;
        // Destroy takes effect at the end of the frame, so the old children are still present for
        // the rest of this call.
        if (Ship_CF_Point.childCount > 0)
        {
            foreach (Transform item in Ship_CF_Point)
            {
                Destroy(item.gameObject);
            }
        }

        // The template array is indexed directly by id, so id must be a valid index into it.
        et = LocalData.EquitTempleteDataArray[id];
        if(StateManager.instance.gamestate==GameState.War)
             print("war,no,");
        else if (StateManager.instance.gamestate == GameState.Task)
            mycf = ChangeShipParts(et.modelshow, Ship_CF_Point);
         CF_mesh = mycf;
      
        // With issave set, the id is written to PlayerPrefs under Player_CF. Without it, the swap
        // is not saved to PlayerPrefs.
        if (issave)
        {
            PlayerPrefs.SetInt("Player_CF", id);
        }

        if (StateManager.instance!=null && StateManager.instance.gamestate == GameState.War)
        {
        }
        CFid = id;
        if (UIManager.instance != null)
        {
            // The equipment panel closes after a 0.5 s delay rather than on the same frame.
            Invoke("CloseCE", 0.5f);
        }
    }
    /// <summary>
    /// Reached only through Invoke by its name string, so renaming this method breaks those calls
    /// without any compile error.
    /// </summary>
    void CloseCE()
    {
        if (UIManager.instance != null)
        {
            UIManager.instance.CloseCE();
        }
    }

    /// <summary>
    /// The hull carries the mount points for mortars, torpedoes, barrels and crew. In War it must
    /// be changed before ChangePJP, ChangeXZP, ChangeLD and ChangeSeaMan, which read those points.
    /// The War model must contain every child looked up below.
    /// </summary>
    public void ChangeCT(int id, bool issave = true)
    { 
        // Id 0 leaves the current hull untouched.
        if (id == 0) return;
        if (Ship_CT_Point.childCount > 0)
        {
            foreach (Transform item in Ship_CT_Point)
            {
                Destroy(item.gameObject);
            }
        }
        et =  LocalData.EquitTempleteDataArray[id];
        if (StateManager.instance.gamestate == GameState.War)
        {
         CT_mesh = ChangeShipParts(et.modelfight, Ship_CT_Point);
         Ship_PJP_Left_Point = CT_mesh.transform.FindChild("Ship_PJP_L");
         Ship_PJP_Right_Point = CT_mesh.transform.FindChild("Ship_PJP_R");
         Ship_XZP_Point_Right = CT_mesh.transform.FindChild("Ship_XZP_R");
         Ship_XZP_Point_Left = CT_mesh.transform.FindChild("Ship_XZP_L");
         Ship_LD_Point=CT_mesh.transform.FindChild("Ship_LD");
		 // The body object stays hidden while a new hull is fitted.
		 jackbodyobj=CT_mesh.transform.FindChild("Hero_JK_dead_01").gameObject;
		 jackbodyobj.SetActive(false);
		 // In War the marker is hidden without a null check. The Task branch tests it first
		 // because the show model may lack it.
		 Ld_range=CT_mesh.transform.FindChild("Ship_LD/Props_Thearrowattack_LD");
		 Ld_range.gameObject.SetActive(false);
		 Transform sm=CT_mesh.transform.FindChild("Char");
		 // The crew list is rebuilt from the new hull's Char children; old entries point to
		 // destroyed objects.
		 SeaMans.Clear();
         jiantou = CT_mesh.transform.FindChild("jiantou");
         timerTextMesh = CT_mesh.transform.FindChild("time").GetComponent<TextMesh>();
         // Only the direct children of Char become crew points.
         foreach (Transform item in sm)
         {
             SeaMans.Add(item);
         }
        }
        else if (StateManager.instance.gamestate == GameState.Task)
        {
         CT_mesh = ChangeShipParts(et.modelshow, Ship_CT_Point);
         Ld_range=CT_mesh.transform.FindChild("Ship_LD/Props_Thearrowattack_LD");
		 if(Ld_range) Ld_range.gameObject.SetActive(false);
        }
        // Camera and chuanduo are looked up after either branch, so both the fight and show hull
        // models need them.
        Camera_point=CT_mesh.transform.FindChild("Camera");
		ChuanDuoAni=CT_mesh.transform.FindChild("chuanduo").GetComponent<Animator>();
        if (issave)
        {
            PlayerPrefs.SetInt("Player_CT", id);
        }
        CTid = id;
        if (UIManager.instance != null)
        {
            Invoke("CloseCE", 0.5f);
        }
        
    }

    /// <summary>
    /// This is an iterator, so none of its body runs unless it is started with StartCoroutine or
    /// enumerated.
    /// </summary>
    public IEnumerator ChangeCXP(int id, bool issave)
    {
        if (id == 0) { yield break; }

        if (Ship_CXP_Point.childCount > 0)
        {
            foreach (Transform item in Ship_CXP_Point)
            {
                Destroy(item.gameObject);
            }
        }
        // Both lists are emptied before any model is built. In Task they stay empty, and Fire_CXP
        // then fires nothing.
        CXP_L.Clear();
        CXP_R.Clear();
        et = LocalData.EquitTempleteDataArray[id];
        if(StateManager.instance.gamestate==GameState.War)
		{
			CXP_mesh = ChangeShipParts(et.modelfight, Ship_CXP_Point);
			Transform L=CXP_mesh.transform.FindChild("L");
			// Each direct child of L becomes one left muzzle, in hierarchy order.
			foreach (Transform item in L)
			{
				CXP_L.Add(item);
			}
			Transform R=CXP_mesh.transform.FindChild("R");
			foreach (Transform item in R)
			{
				CXP_R.Add(item);
			}
            CXP_Left_CDui= CXP_mesh.transform.FindChild("CDUI/CD_left");
            CXP_Right_CDui = CXP_mesh.transform.FindChild("CDUI/CD_right");
		}
        else if (StateManager.instance.gamestate == GameState.Task)
        {
            Destroy(CXP_mesh);
            CXP_mesh = ChangeShipParts(et.modelshow, Ship_CXP_Point);
		}
        // The War model's own colliders are turned off on its direct children.
        if(StateManager.instance.gamestate == GameState.War)
		{
		foreach (Transform item in CXP_mesh.transform)
            {
				// Only direct children are checked, and a child without a BoxCollider is skipped.
				if(null!=item.GetComponent<BoxCollider>())
				{
		   item.GetComponent<BoxCollider>().enabled = false;
				}
                
            }
		}
		
		if (issave)
        {
            PlayerPrefs.SetInt("Player_CXP", id);
        }
        // CXPid is recorded whatever the state, even when no model was attached.
        CXPid = id;
        if (UIManager.instance != null)
        {
            Invoke("CloseCE", 0.5f);
        }
    }
     
   
	/// <summary>
	/// Spawns the crew model at the hull crew point whose name equals PointID. SectionID is a
	/// ';'-separated list of scene_section pairs. For example, "3_12;5_7" gives section 12 in scene
	/// 3, and no chat in any other scene. The choice is saved per point as seaman_&lt;PointID&gt;.
	/// </summary>
	public void ChangeSeaMan(int id)
	{
		// Unlike the part Change methods, there is no early return for id 0; every id is looked up
		// in SeaManDataArray.
		SeaManData seaman=LocalData.SeaManDataArray[id];
		// The current scene id is compared as text with the part before the underscore in each
		// SectionID pair.
		int cid = GameSceneManager.GetInstance().GetCurrentSceneId;
		int sectionid = 0;
		// Every crew point whose name matches gets its own model. If none match, nothing spawns,
		// but the choice is still saved below.
		foreach (Transform item in SeaMans)
		{
			if ( item.name == seaman.PointID.ToString())
			{
				GameObject NPC = (GameObject)Instantiate(Resources.Load("NEW_NPC/" + seaman.modelname));
				NPC.transform.parent = item;
				NPC.transform.localPosition = Vector3.zero;
				NPC.transform.localEulerAngles = Vector3.zero;
				NPC.transform.localScale = Vector3.one;
				bool usechat = false;
				if (seaman.SectionID != "0")
				{
					string[] ss = seaman.SectionID.Split(';');
					for (int i = 0; i < ss.Length; i++)
					{
						// The first pair for the current scene wins because of the break.
						// int.Parse throws if the text after the underscore is not a number.
						if (ss[i].Split('_')[0] == cid.ToString())
						{
							sectionid = int.Parse(ss[i].Split('_')[1]);
							usechat = true;
							break;
						}
					}
				}
				else
				{
					print("本半卡没有对白！！！");
				}
				// With no matching pair, sectionid stays 0 and usechat stays false, so the crew
				// member shows no canvas.
				NPC.GetComponent<Chat_NPC>().SectionId = sectionid;
				NPC.GetComponent<Chat_NPC>().UseChat = usechat;
				NPC.GetComponent<Chat_NPC>().ShowCanvas = usechat;
				NPC.GetComponent<Chat_NPC>().DonotUseChatInitAnim = seaman.DefaultAniName;
				NPC.GetComponent<Chat_NPC>().ChatType = ChatType.NoAnim_OneByOne_Cycle;
				NPC.GetComponent<Chat_NPC>().Target = StateManager.instance.myship.GetComponent<PlayerBattle_ship>().VRCentertra.gameObject;
			}
		}
		PlayerPrefs.SetInt("seaman_" + seaman.PointID, id);
	}
    /// <summary>
    /// Follows the same pattern as ChangeCF and ChangeHYT: clear the mount, then attach the fight
    /// model in War or the show model in Task.
    /// </summary>
    public void ChangeCSP(int id, bool issave)
    {
        if (id == 0) { return; }
        if (Ship_CSP_Point.childCount > 0)
        {
            foreach (Transform item in Ship_CSP_Point)
            {
                Destroy(item.gameObject);
            }
        }
        et = LocalData.EquitTempleteDataArray[id];
        if(StateManager.instance.gamestate==GameState.War)
             CSP_mesh = ChangeShipParts(et.modelfight, Ship_CSP_Point);
        else if (StateManager.instance.gamestate == GameState.Task)
            CSP_mesh = ChangeShipParts(et.modelshow, Ship_CSP_Point);
      
        if (issave)
        {
            PlayerPrefs.SetInt("Player_CSP", id);
        }
        CSPid = id;
        if (UIManager.instance != null)
        {
            Invoke("CloseCE", 0.5f);
        }
    }
    public void ChangeHYT(int id, bool issave)
    {
        if (id == 0) { return; }
        // The threshold is 1 because the range marker child is kept; only the other children are
        // destroyed.
        if (Ship_HYT_Point.childCount > 1)
        {
            foreach (Transform item in Ship_HYT_Point)
            {
                // Every other child of the mount, including the previous HYT model, is destroyed.
                if (item.gameObject.name!="Props_huoyaotong_range")
                {
                    Destroy(item.gameObject);
                }
            }
        }
        // The new model is added beside the kept range marker under the same mount.
        et =LocalData.EquitTempleteDataArray[id];
        if(StateManager.instance.gamestate==GameState.War)
           HYT_mesh = ChangeShipParts(et.modelfight, Ship_HYT_Point);
         else if (StateManager.instance.gamestate == GameState.Task)
            HYT_mesh = ChangeShipParts(et.modelshow, Ship_HYT_Point);
      
        if (issave)
        {
            PlayerPrefs.SetInt("Player_HYT", id);
        }
        HYTid = id;
        if (UIManager.instance != null)
        {
            Invoke("CloseCE", 0.5f);
        }
    }
    /// <summary>
    /// In War each old mortar plays its hide effect and gets 1.3 s before the new one is attached.
    /// A full swap therefore takes up to 2.6 s. Base and spawn are found on the new model for
    /// aiming and firing.
    /// </summary>
    public IEnumerator ChangePJP(int id, bool issave)
    {
        // This must be started as a coroutine; id 0 stops before any yield.
        if (id == 0) { yield break; }
        et =LocalData.EquitTempleteDataArray[id];
        if(StateManager.instance.gamestate==GameState.War)
		{
  		  // On the first fit there is no old mortar, so the left side is attached without waiting.
  		  if(null!=PJP_mesh_Left)
		    {
		    PJP_mesh_Left.GetComponent<EquitShowHide>().HidethisItem();
		    yield return new WaitForSeconds(1.3f);
		    }
		   PJP_mesh_Left = ChangeShipParts(et.modelfight, Ship_PJP_Left_Point);
		   PJP_mesh_Left.GetComponent<EquitShowHide>().ShowthisItem();
		   PJP_mesh_Left_B=PJP_mesh_Left.transform.FindChild("Base").gameObject;
		   PJP_mesh_Left_C=PJP_mesh_Left.transform.FindChild("Base/Barrel/spawn").gameObject;
      
		   if(null!=PJP_mesh_Right)
		   {
		   PJP_mesh_Right.GetComponent<EquitShowHide>().HidethisItem();
		   yield return new WaitForSeconds(1.3f);
		   }
		   PJP_mesh_Right = ChangeShipParts(et.modelfight, Ship_PJP_Right_Point);
		   PJP_mesh_Right.GetComponent<EquitShowHide>().ShowthisItem();
		   PJP_mesh_Right_B=PJP_mesh_Right.transform.FindChild("Base").gameObject;
		   PJP_mesh_Right_C=PJP_mesh_Right.transform.FindChild("Base/Barrel/spawn").gameObject;
		}
		else if (StateManager.instance.gamestate == GameState.Task)
        {
             // In Task both sides are replaced at once, with no hide effect and no wait.
             Destroy(PJP_mesh_Left);
             Destroy(PJP_mesh_Right);
             PJP_mesh_Left = ChangeShipParts(et.modelshow, Ship_PJP_Left_Point);
             PJP_mesh_Right = ChangeShipParts(et.modelshow, Ship_PJP_Right_Point);
        }
        if (issave)
        {
            PlayerPrefs.SetInt("Player_PJP", id);
        }
        PJPid = id;
        if (UIManager.instance != null)
        {
            Invoke("CloseCE", 0.5f);
        }
    }
     /// <summary>
     /// Only the War state clears the mount and attaches a model. In Task the id is still recorded
     /// and optionally saved, but no model is attached.
     /// </summary>
     public void ChangeLD(int id, bool issave)
     {

         if (id == 0) { return; }
         if(StateManager.instance.gamestate==GameState.War)
         {
         // Same rule as ChangeHYT: the range marker, which ChangeCT looks up as Ld_range, is kept.
         if (Ship_LD_Point.childCount > 1)
         {
            
             foreach (Transform item in Ship_LD_Point)
             {
                 if (item.gameObject.name != "Props_Thearrowattack_LD")
                 {
                     Destroy(item.gameObject);
                 }
             }
         }

         et =LocalData.EquitTempleteDataArray[id];
         if (StateManager.instance.gamestate == GameState.War)
         {
             LD_mesh = ChangeShipParts(et.modelfight, Ship_LD_Point);
             // The Point child marks a spot on the new LD model, and CDUI/CD is its cooldown
             // display.
             LD_mesh_point = LD_mesh.transform.FindChild("Point").gameObject;
             LD_CDui = LD_mesh.transform.FindChild("CDUI/CD");
         }
         }
         if (issave)
         {
             PlayerPrefs.SetInt("Player_LD", id);
         }
         LDid = id;
         if (UIManager.instance != null)
         {
             Invoke("CloseCE", 0.5f);
         }
     }

     /// <summary>
     /// No model is attached for ZP. Only the id is recorded and optionally saved, and Fire_CXP
     /// copies ZPid onto its non-zero bulluttype shells. This method does not schedule CloseCE.
     /// </summary>
     public void ChangeZP(int id, bool issave)
     {
         if (id == 0) return;
         if (issave)
         {
             PlayerPrefs.SetInt("Player_ZP", id);
         }
         ZPid = id;

     }


     public void ChangeXZP(int id, bool issave)
     {

         if (id == 0) { return; }

         // The threshold is 1 because the R marker is kept; the left mount keeps L the same way.
         if (Ship_XZP_Point_Right.childCount > 1)
         {

             foreach (Transform item in Ship_XZP_Point_Right)
             {
                 if (item.gameObject.name != "R")
                 {
                     Destroy(item.gameObject);
                 }
             }
         }
         if (Ship_XZP_Point_Left.childCount > 1)
         {
             foreach (Transform item in Ship_XZP_Point_Left)
             {
                 if (item.gameObject.name != "L")
                 {
                     Destroy(item.gameObject);
                 }
             }
         }
         et = LocalData.EquitTempleteDataArray[id];
         if (StateManager.instance.gamestate == GameState.War)
         {
             // The same prefab is attached to both the right and left mounts.
             XZP_mesh_Right = ChangeShipParts(et.modelfight, Ship_XZP_Point_Right);
             XZP_mesh_Left = ChangeShipParts(et.modelfight, Ship_XZP_Point_Left);
             // The R and L points are siblings of the new model under the hull mount, not children
             // of the model.
             XZP_Right_Point=XZP_mesh_Right.transform.parent.FindChild("R").gameObject;
             XZP_Left_Point=XZP_mesh_Left.transform.parent.FindChild("L").gameObject;
         }
         else if (StateManager.instance.gamestate == GameState.Task)
         {
             XZP_mesh_Right = ChangeShipParts(et.modelshow, Ship_XZP_Point_Right);
             XZP_mesh_Left = ChangeShipParts(et.modelshow, Ship_XZP_Point_Left);
         }
         if (issave)
         {
             PlayerPrefs.SetInt("Player_XZP", id);
         }
         XZPid = id;
         if (UIManager.instance != null)
         {
             Invoke("CloseCE", 0.5f);
         }
     }
	
	/// <summary>
	/// A model name of "0" means no model, and null is returned. Otherwise the prefab is loaded
	/// from Ship/Prefabs and snapped to the mount with zero offset, zero rotation and unit scale.
	/// </summary>
	public GameObject ChangeShipParts(string name, Transform parent)
    {
        if (name == "0") { return null; }

        // Setting transform.parent keeps the world position, so the three local resets that follow
        // are what snap the part onto the mount.
        GameObject shipPart = (GameObject)Instantiate(Resources.Load("Ship/Prefabs/" + name));
        shipPart.transform.parent = parent;
        shipPart.transform.localPosition = Vector3.zero;
        shipPart.transform.localRotation = Quaternion.identity;
        shipPart.transform.localScale = Vector3.one;
        return shipPart;
    }

    /// <summary>
    /// Fires one broadside; type 1 is the left side and any other value is the right side.
    /// bulluttype 0 uses the cannon shell with CXP stats; any other value uses the ZP shell with ZP
    /// stats. Each muzzle fires exactly once, in random order, a few hundredths of a second apart.
    /// </summary>
    public IEnumerator Fire_CXP(int type, int bulluttype, float angle)
    {

		if(mysource)
		{
			// The int overload of Random.Range excludes the upper bound, so n is 0 to 2, one per
			// clip loaded in Awake.
			int n=UnityEngine.Random.Range(0,3);
			// A random clip plays once per broadside, not once per shell.
			mysource.PlayOneShot(cxpAudioClips[n]);
		}
        if (type == 1)
        {
            // Working copy of the muzzles: each one is removed after it fires, so the random pick
            // never repeats and the loop over CXP_L.Count empties it.
            List<Transform> copyL = new List<Transform>();
            // The pitch is zeroed on the muzzle transforms themselves, so the change persists
            // after this call.
            foreach (Transform item in CXP_L)
            {
				copyL.Add(item);
				// Pitch is zeroed so that forward is level; the elevation then comes only from
				// angle.
				Vector3 vec=item.transform.eulerAngles;
				vec.x=0;
				item.transform.eulerAngles=vec;
            }
            if (copyL.Count > 0)
            {
                // The count comes from CXP_L, which equals copyL's starting size. Each pass
                // removes one entry from copyL, so the last pass picks from a single muzzle.
                for (int i = 0; i < CXP_L.Count; i++)
                {
                    if (bulluttype == 0)
                    {
                        GameObject fireobj=null ;
						int n=UnityEngine.Random.Range(0,copyL.Count);
                        // The object is reused from CacheManager, so every field it needs is set
                        // again here.
                        CacheManager.instance.PopFromCache("Ship/Bullet/" + BulletName_cxp, out fireobj);
                        fireobj.GetComponent<Rigidbody>().useGravity = true;
                        fireobj.GetComponent<BulletBase>().mytype = BulletType.CXP_Left;
                        fireobj.GetComponent<BulletBase>().myattack = Attack_CXP;
                        fireobj.GetComponent<BulletBase>().ship = transform;
                        fireobj.GetComponent<BulletBase>().equitid = CXPid;
                        fireobj.transform.position = copyL[n].position;
                        fireobj.transform.localScale = Vector3.one;
                        // The velocity is a world-up part plus a part along the levelled muzzle
                        // forward. Both parts come from Utils, given fireforce_CXP and angle.
                        fireobj.GetComponent<Rigidbody>().velocity = Vector3.up * Utils.ProjectileVerticalVelocity(fireforce_CXP, angle) + copyL[n].forward * Utils.ProjectileHorizontalVelocity(fireforce_CXP, angle);
                        GameObject fireEffect = null;
                        CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + BulleteffectName_cxp, out fireEffect);
                        fireEffect.transform.position = copyL[n].position;
                        fireEffect.transform.eulerAngles = copyL[n].eulerAngles;
                        fireEffect.transform.localScale = Vector3.one;
						// The fired muzzle is removed so it cannot be chosen again in this
						// broadside.
						copyL.Remove(copyL[n]);
                        // Each shell waits 0.01 to 0.02 s before the next, so an eight-muzzle side
                        // takes roughly 0.08 to 0.16 s.
                        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.02f));
                    }
                    else
                    {
                        GameObject fireobj = null;
                        int n = UnityEngine.Random.Range(0, copyL.Count);
                        CacheManager.instance.PopFromCache("Ship/Bullet/" + BulletName_ZP, out fireobj);
                        fireobj.GetComponent<Rigidbody>().useGravity = true;
                        // In this branch, damage and equitid come from the ZP fields rather than
                        // the CXP ones.
                        fireobj.GetComponent<BulletBase>().myattack = Attack_ZP;
                        fireobj.GetComponent<BulletBase>().ship = transform;
                        fireobj.GetComponent<BulletBase>().equitid = ZPid;
                        fireobj.transform.position = copyL[n].position;
                        fireobj.transform.localScale = Vector3.one;
                        fireobj.transform.eulerAngles = Vector3.zero;
                        fireobj.GetComponent<Rigidbody>().velocity = Vector3.up * Utils.ProjectileVerticalVelocity(fireforce_ZP, angle) + copyL[n].forward * Utils.ProjectileHorizontalVelocity(fireforce_ZP, angle);                      
                        GameObject fireEffect = null;
                        CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + BulleteffectName_ZP, out fireEffect);
                        fireEffect.transform.position = copyL[n].position;
                        fireEffect.transform.eulerAngles = copyL[n].eulerAngles;
                        fireEffect.transform.localScale = Vector3.one;
                        copyL.Remove(copyL[n]);
                        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.02f));
               
                    }
                }
                copyL.Clear();
            }
        }
        else
        {
            // The right side follows the same steps as the left, using CXP_R.
            List<Transform> copyR = new List<Transform>();
            foreach (Transform item in CXP_R)
            {
				copyR.Add(item);
				Vector3 vec=item.transform.eulerAngles;
				vec.x=0;
				item.transform.eulerAngles=vec;
               
            }
            if (copyR.Count > 0)
            {
                for (int i = 0; i < CXP_R.Count; i++)
                {
                    if (bulluttype == 0)
                    {
                        GameObject fireobj=null;
						int n=UnityEngine.Random.Range(0,copyR.Count);
                        CacheManager.instance.PopFromCache("Ship/Bullet/" + BulletName_cxp, out fireobj);
                        fireobj.GetComponent<Rigidbody>().useGravity = true;
                        fireobj.GetComponent<BulletBase>().mytype = BulletType.CXP_Right;
                        fireobj.GetComponent<BulletBase>().myattack = Attack_CXP;
                        fireobj.GetComponent<BulletBase>().ship = transform;
                        fireobj.GetComponent<BulletBase>().equitid = CXPid;
                        fireobj.transform.position = copyR[n].position;
                        fireobj.transform.localScale = Vector3.one;
                        // Splits the launch speed by elevation. At 45 degrees both the up and
                        // forward parts are about 0.707 * fireforce_CXP.
                        Vector3 vec = Vector3.up * fireforce_CXP * Mathf.Sin(angle * Mathf.Deg2Rad) + copyR[n].forward * fireforce_CXP * Mathf.Cos(angle * Mathf.Deg2Rad);
                        fireobj.GetComponent<Rigidbody>().velocity = vec;
                        GameObject fireEffect=null;
                        CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + BulleteffectName_cxp, out fireEffect);
                        fireEffect.transform.position = copyR[n].position;
                        fireEffect.transform.eulerAngles = copyR[n].eulerAngles;
                        fireEffect.transform.localScale = Vector3.one;
						copyR.Remove(copyR[n]);
                        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.02f));
                     }
                    else
                    {
                        GameObject fireobj = null;
                        int n = UnityEngine.Random.Range(0, copyR.Count);
                        CacheManager.instance.PopFromCache("Ship/Bullet/" + BulletName_ZP, out fireobj);
                        fireobj.GetComponent<Rigidbody>().useGravity = true;
                        fireobj.GetComponent<BulletBase>().myattack = Attack_ZP;
                        fireobj.GetComponent<BulletBase>().ship = transform;
                        fireobj.GetComponent<BulletBase>().equitid = ZPid;
                        fireobj.transform.position = copyR[n].position;
                        fireobj.transform.localScale = Vector3.one;
                        // Unlike the left ZP shell, which is set to zero rotation, this one takes
                        // the muzzle's rotation.
                        fireobj.transform.eulerAngles = copyR[n].eulerAngles;
                        fireobj.GetComponent<Rigidbody>().velocity = Vector3.up * Utils.ProjectileVerticalVelocity(fireforce_ZP, angle) + copyR[n].forward * Utils.ProjectileHorizontalVelocity(fireforce_ZP, angle);
                        GameObject fireEffect = null;
                        CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + BulleteffectName_ZP, out fireEffect);
                        fireEffect.transform.position = copyR[n].position;
                        fireEffect.transform.eulerAngles = copyR[n].eulerAngles;
                        fireEffect.transform.localScale = Vector3.one;
                        copyR.Remove(copyR[n]);
                        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.02f));

                    }
                }
                copyR.Clear();
            }
        }
    }
    /// <summary>
    /// type 0 launches from the CSP mount, 0.5 units lower. Any other type launches from the ship
    /// front, 0.2 units higher. Only yaw and roll are copied, so the shot stays level.
    /// </summary>
    public void Fire_CSP(int type)
    {
        GameObject fireobj=null;
        // The bullet name is read from the CSP template for CSPid, so CSPid must be a valid index
        // when this is called.
        EquitTemplete et =LocalData.EquitTempleteDataArray[CSPid];
        CacheManager.instance.PopFromCache("Ship/Bullet/" + et.BulletName, out fireobj);

        fireobj.GetComponent<BoxCollider>().enabled = true;
        fireobj.GetComponent<Bullet_CSP>().myattack = Attack_CSP;
        fireobj.GetComponent<Bullet_CSP>().ship = transform;
        if (type == 0)
        {
            fireobj.transform.localEulerAngles = new Vector3(0, Ship_CSP_Point.transform.eulerAngles.y, Ship_CSP_Point.transform.eulerAngles.z);
            fireobj.transform.localPosition = Ship_CSP_Point.transform.position - new Vector3(0, 0.5f, 0);
            fireobj.transform.localScale = Vector3.one;
        }else{
            // The front transform is looked up by path on every call.
            Transform boat_front= transform.FindChild("Ship_1_box/Front");
            fireobj.transform.localEulerAngles = new Vector3(0, boat_front.eulerAngles.y, boat_front.eulerAngles.z);
            fireobj.transform.localPosition = boat_front.position+new Vector3(0,0.2f,0);
            fireobj.transform.localScale = Vector3.one;
        }
        
    }
    
    /// <summary>
    /// Each bomb is spawned fresh rather than taken from the cache. It is registered with
    /// BombManager and pushed with a force of 400 forward plus 100 up.
    /// </summary>
    public void Fire_HYT(int power,List<Transform> poins)
    {
        if(HYTid==0){return;}
        // One bomb is spawned per transform in poins; an empty list spawns nothing.
        for (int i = 0; i < poins.Count; i++)
        {
            GameObject bombobj = (GameObject)Instantiate(Resources.Load("Ship/Bullet/" + BulletName_HYT));
            bombobj.GetComponent<BombBoxItem>().power = power;
            bombobj.transform.parent = BombManager.instance.gameObject.transform;
            // Every bomb is parented under BombManager and added to its bombs list, so BombManager
            // can reach them later.
            BombManager.instance.bombs.Add(bombobj.transform);
            bombobj.transform.eulerAngles = poins[i].eulerAngles;
            bombobj.transform.position = poins[i].position;
            bombobj.transform.localScale = Vector3.one;
            bombobj.GetComponent<Rigidbody>().AddForce(poins[i].forward * 400 + Vector3.up * 100);
        }
    }
    /// <summary>
    /// Six shells, 0.1 s apart. Firing is gated on the saved Player_LD choice rather than on LDid.
    /// </summary>
    public IEnumerator Fire_LD(int type, Transform parent, Transform angle, float temp_angle)
    {
        // When Player_LD is missing or 0, only the message below is printed and nothing fires.
        if(PlayerPrefs.GetInt("Player_LD",0)!=0)
        {
		if(mysource)
		{
		mysource.PlayOneShot(ac_ld);
		}
        for (int i = 0; i < 6; i++)
        {

            GameObject fireobj = null;
            CacheManager.instance.PopFromCache("Ship/Bullet/" + BulletName_ld, out fireobj);
            fireobj.GetComponent<BulletBase>().mytype = BulletType.LD;
            fireobj.GetComponent<BulletBase>().myattack = Attack_LD;
            fireobj.GetComponent<BulletBase>().ship = transform;
            fireobj.GetComponent<BulletBase>().equitid = LDid;
            // All six shells start at parent and aim along angle.forward at elevation temp_angle.
            // At 30 degrees the up part is 0.5 times attackdistance_LD and the forward part about
            // 0.866 times it.
            fireobj.transform.position = parent.position;
            fireobj.transform.localScale = Vector3.one;
            fireobj.transform.localEulerAngles = Vector3.zero;
            
            // The int overload of Random.Range(-1,1) returns -1 or 0, so each shell drifts 0 or -3
            // along world x.
            Vector3 vec = Vector3.up * attackdistance_LD * Mathf.Sin(temp_angle * Mathf.Deg2Rad) + angle.forward * attackdistance_LD * Mathf.Cos(temp_angle * Mathf.Deg2Rad)+new Vector3(UnityEngine.Random.Range(-1,1)*3,0,0);
            fireobj.GetComponent<Rigidbody>().velocity = vec;
            GameObject fireEffect = null;
            CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + BulleteffectName_ld, out fireEffect);
            fireEffect.transform.position = parent.position;
            fireEffect.transform.eulerAngles = parent.eulerAngles;
            fireEffect.transform.localScale = Vector3.one;
            // Six shells 0.1 s apart take about 0.6 s to release in total.
            yield return new WaitForSeconds(0.1f);
        }
        }
        else
        {print("no LD");}
    }
    /// <summary>
    /// Opens with one muzzle effect at parent, then drops shells straight down at 50 units/s from
    /// random points within radius_PJP of pos. Because bulletnum_PJP is a float, the count is
    /// rounded up (2.5 gives 3 shells).
    /// </summary>
    public IEnumerator Fire_PJP(Vector3 pos,Transform parent)
    {
        if(PlayerPrefs.GetInt("Player_PJP",0)!=0)
        {
		if(mysource)
		{
			mysource.PlayOneShot(ac_pjp);
		}
		GameObject fireEffect = null;
		// One muzzle effect plays at parent before any shell spawns.
		CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + BulleteffectName_PJP, out fireEffect);
		fireEffect.transform.position = parent.position;
		fireEffect.transform.eulerAngles = parent.eulerAngles;
		fireEffect.transform.localScale = Vector3.one;
        // The loop compares an int with the float count, so it runs until i reaches or passes
        // bulletnum_PJP.
        for (int i = 0; i < bulletnum_PJP; i++)
        {
            GameObject fireobj = null;
            CacheManager.instance.PopFromCache("Ship/Bullet/" + BulletName_PJP, out fireobj);
            fireobj.GetComponent<BulletBase>().myattack = Attack_PJP;
            fireobj.GetComponent<BulletBase>().ship = transform;
            fireobj.GetComponent<BulletBase>().equitid = PJPid;
            // Every shell is tagged PJP_Left, whichever mortar fired.
            fireobj.GetComponent<BulletBase>().mytype = BulletType.PJP_Left;
            // insideUnitSphere picks a point in a ball, not a disc, so shells can also start up to
            // radius_PJP above or below pos.
            fireobj.transform.position = pos+UnityEngine.Random.insideUnitSphere * radius_PJP;
            fireobj.transform.localScale = Vector3.one;
            fireobj.GetComponent<Rigidbody>().velocity = -Vector3.up* 50;
            yield return new WaitForSeconds(0.1f);
        }
        }
        else
        {
        print("no PJP");
        }
     
    }
    public void Fire_XZP()
    {
		if(XZPid==0)
		{
			return ;
		}
        
    
    }

    /// <summary>
    /// Only the first child's renderer on each of hull, CF, CXP and CSP is swapped; all four must
    /// exist. Their own materials are kept until ShipDefaultMaterial puts them back.
    /// </summary>
    public void ShipChangeMetaril()
    {
        // The defaults are saved only when none are held, so repeated highlights keep the first
        // saved set.
        if (null == defaultmats)
            defaultmats = new[] { CT_mesh, CF_mesh, CXP_mesh, CSP_mesh }.Select(m => m.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial).ToArray();
        CT_mesh.transform.GetChild(0).GetComponent<MeshRenderer>().material = jihuomat;
        CF_mesh.transform.GetChild(0).GetComponent<MeshRenderer>().material = jihuomat;
        CXP_mesh.transform.GetChild(0).GetComponent<MeshRenderer>().material = jihuomat;
        CSP_mesh.transform.GetChild(0).GetComponent<MeshRenderer>().material = jihuomat;
    }
    public void ShipDefaultMaterial()
    {
        // Without a prior ShipChangeMetaril, there is nothing to restore.
        if (null == defaultmats) return;
        CT_mesh.transform.GetChild(0).GetComponent<MeshRenderer>().material = defaultmats[0];
        CF_mesh.transform.GetChild(0).GetComponent<MeshRenderer>().material = defaultmats[1];
        CXP_mesh.transform.GetChild(0).GetComponent<MeshRenderer>().material = defaultmats[2];
        CSP_mesh.transform.GetChild(0).GetComponent<MeshRenderer>().material = defaultmats[3];
        // Clearing the array lets the next ShipChangeMetaril save fresh defaults.
        defaultmats = null;
    }
    /// <summary>
    /// Applies a slow for buffprameter2 seconds, then undoes it by the same factor. For example,
    /// speed 10 with buffprameter1 50 becomes 10*50/100 = 5, and 5/50*100 gives back 10. Any other
    /// change made to MoveSpeed during the wait is scaled by the undo as well.
    /// </summary>
    public IEnumerator Deceleration(int equitid)
    {
        EquitTemplete et =LocalData.EquitTempleteDataArray[equitid];
        // Only DeBufftype 1 acts; any other type ends the coroutine at once.
        if (et.DeBufftype == 1)
        {
            // Overlapping slows stack. Two 50% slows turn 10 into 5 and then 2.5, and their undos
            // restore 5 and then 10. buffslow turns false when the first one ends.
            buffslow = true;
            movescript.MoveSpeed = (movescript.MoveSpeed * et.buffprameter1) / 100;
            yield return new WaitForSeconds(et.buffprameter2);
            movescript.MoveSpeed = (movescript.MoveSpeed / et.buffprameter1) * 100;
            buffslow = false;
        }
    }
    /// <summary>
    /// Burn damage ticks once per second for buffprameter2 ticks, taking buffprameter1 Hp each
    /// tick. For example, 3 ticks of 5 remove 15 Hp over 3 seconds. The first tick lands after one
    /// second, not at once.
    /// </summary>
    public IEnumerator BruningBuff(int id)
    {
        EquitTemplete et= LocalData.EquitTempleteDataArray[id];
        // Only DeBufftype 2 burns; any other type ends at once.
        if (et.DeBufftype == 2)
        {
            buffburn = true;
            // With buffprameter2 at 0 or below, no tick happens and buffburn is set back to false
            // straight away.
            for (int i = 0; i < et.buffprameter2; i++)
            {
                yield return new WaitForSeconds(1);
                  Hp -= et.buffprameter1;
            }
            buffburn = false;
        }
    }

}
