/*
 * Bootstraps a run from inspector settings. Awake sets JoystickManager's platform flags, resets
 * StaticManager, creates the persistent Manager if none exists, and passes language and device
 * type to StateManager. Unless OnlyLoadExcel is set, Start schedules a switch to the first scene
 * 16 seconds later.
 */
using UnityEngine;

public class StartGameManager : MonoBehaviour
{
    private GameObject manager;
    public Platform Platform;
    public Language language;
    public DeviceType devicetype;
    public bool OnlyLoadExcel = true;
    public bool ShowFPS;
    // Use this for initialization
    void Awake()
    {
        SetPlatform();
        StaticManager.ResetValue();
        // The lookup by name works because the created object is renamed Manager and survives
        // scene loads. Without the rename, Unity's default clone name would let a duplicate be
        // made on each run.
        if (GameObject.Find("Manager") == null)
        {
            manager = Instantiate(Resources.Load("Manager/Manager")) as GameObject;
            manager.name = "Manager";
            manager.GetComponent<Manager>().ShowFPS = this.ShowFPS;
        }
        StateManager.instance.language = this.language;
        StateManager.instance.devicetype = this.devicetype;
    }
    void SetPlatform()
    {
        // At most one flag ends up true, for Oculus, HTC or GearVR; any other Platform value
        // leaves all three false.
        JoystickManager.isOculus = this.Platform == global::Platform.Oculus;
        JoystickManager.isHTC = this.Platform == global::Platform.HTC;
        JoystickManager.isGearVR = this.Platform == global::Platform.GearVR;
    }
    void Start () {
        if (!OnlyLoadExcel)
        {
            Invoke("ReStart", 16);
        }
    }
    void ReStart()
    {
        // Clears the color buffer to black, leaving depth untouched, before the scene switch.
        GL.Clear(false, true, Color.black);
        GameSceneManager.GetInstance().GoToFirstScene();
    }
    void InitPlayerPrefs()
    {
        // Any stored value other than 1, a missing key included, is written back as 0.
        if (PlayerPrefs.GetInt("jingyudu", 0) != 1)
        {
            PlayerPrefs.SetInt("jingyudu", 0);
        }
    
    }
}
