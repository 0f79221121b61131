/*
 * A MonoBehaviour that survives scene loads and drives two things. It starts a delayed fade-in
 * whenever GameSceneManager raises its Fade flag. It also turns the GearVR Cancel button into
 * either a long-press platform menu or a short-press back action. The press time and the down and
 * hold flags persist across frames, so Update can measure how long Cancel has been held.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
    [HideInInspector]
    public bool ShowFPS;
    Transform fpsText;
    /// <summary>
    /// Scene indices that FadeIn uses to tell a newly loaded scene apart from the current and
    /// previous ones.
    /// </summary>
    private int PreSceneIndex;
    private int SceneIndex;
    private float pressTime;
    private bool pressDown;
    private bool pressHold;
    void Awake()
    {
        PreSceneIndex = SceneIndex = Application.loadedLevel;
        // The object survives scene loads; StartGameManager creates a new one only when no object
        // named Manager exists.
        DontDestroyOnLoad(this.gameObject);
        fpsText = this.transform.FindChild("CameraCursor/Canvas/Text");
    }
    void Start()
    {
        if (fpsText != null)
        {
            // Start runs after StartGameManager has set ShowFPS on the freshly instantiated
            // object, so that value is the one applied here.
            fpsText.GetComponent<UnityEngine.UI.Text>().enabled = this.ShowFPS;
        }
    }
    // Update is called once per frame
    void Update()
    {
        //判断加载动画显示
        if (GameSceneManager.GetInstance().Fade)
        {
            // Clearing the flag here means one request triggers only one delayed FadeIn.
            GameSceneManager.GetInstance().Fade = false;
            Invoke("FadeIn", 0.02f);
        }
        if (JoystickManager.GearVR_Cancel_Down)
        {
            pressDown = true;
            pressTime = Time.realtimeSinceStartup;
        }
        if (!pressHold)
        {
            pressHold = JoystickManager.GearVR_Cancel;
        }

        // Long press: after 0.75 s held, this opens the platform menu and clears pressDown, so the
        // following release skips the back action.
        if (pressHold&&pressDown && (Time.realtimeSinceStartup - pressTime) >= 0.75f)
        {
            pressDown = false;
            OVRManager.PlatformUIGlobalMenu();
        }

        // A release within 0.25 s of the press counts as back. A release between 0.25 and 0.75 s
        // only resets the flags.
        if (JoystickManager.GearVR_Cancel_Up && pressDown)
        {
            if (Application.loadedLevelName == "CaptianRoom_01")
            {
                if ((Time.realtimeSinceStartup - pressTime) <= 0.25f)
                {
                    OVRManager.instance.ReturnToLauncher();
                }
            }
            else
            {
                // Outside that scene, back changes the game mode unless the scene data returned
                // for -1 has GameState 2.
                bool back = (Time.realtimeSinceStartup - pressTime) <= 0.25f && GameSceneManager.GetInstance().GetSceneIdData(-1).GameState != 2;
                if (back)
                {
                    MenuController.instance.ChangeGameMode();
                }
            }
            pressDown = false;
            pressHold = false;
        }


    }
    /// <summary>
    /// Restores control and a time scale of 1, then fades in only for a scene change. Trace: Awake
    /// in level 0 sets both indices to 0, and FadeIn there does nothing. After loading level 2, the
    /// first branch shifts the indices to 0 and 2 and fades in. A later FadeIn in level 2 hits the
    /// second branch, since 2 differs from 0.
    /// </summary>
    private void FadeIn()
    {
        StateManager.instance.isControl = true;
        Time.timeScale = 1;
        if (Application.loadedLevel != SceneIndex)
        {
            PreSceneIndex = SceneIndex;
            SceneIndex = Application.loadedLevel;
            FadeInOutUI.instance.FadeIn();
            AudioEffectManager.Instance.PlayBackgroundSound();
        }
        else if (Application.loadedLevel != PreSceneIndex)
        {
            FadeInOutUI.instance.FadeIn();
            AudioEffectManager.Instance.PlayBackgroundSound();
        }
    }
}
