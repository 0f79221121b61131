/*
 * Singleton set in Awake that keeps the list of live turrets and holds the shared fire sound
 * loaded from Resources. TurretFire adds itself to the list at Start and removes itself in Die.
 * LevelFinish kills each turret in DieArray through its Base child's TurretFire, and ChangeScene
 * clears the screen before moving to the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretManager : MonoBehaviour {

	public GameObject[] DieArray;

	public static TurretManager instance;
	public List<Transform> turretList;
	public AudioClip FireSound;

    void Awake()
    {
        instance = this;
        InitTurretList();
		FireSound =  Resources.Load("Audios/Turret/XZP_attack_pao02") as AudioClip;
    }

    private void InitTurretList()
    {
        turretList = new List<Transform>();
    }

	/// <summary>
	/// 跳转游戏页面时响应的擦除gl界面
	/// </summary>
	public void ChangeScene()
	{
		GL.Clear (false, true, Color.black);
		GameSceneManager.GetInstance().GoToNextScene();
	}
    public void AddTurret(Transform item)
    {
        if (turretList != null)
        {
            turretList.Add(item);
        }
    }
    public void RemoveTurret(Transform item)
    {
        if (turretList != null)
        {
            turretList.Remove(item);
        }
    }

	public void LevelFinish()
	{
		foreach(var item in DieArray)
		{
			if(item != null)
			{
				item.transform.FindChild("Base").GetComponent<TurretFire>().DieAfterLevelFinish();
			}
		}
	}
}
