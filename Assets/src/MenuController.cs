/*
 * Runs an in-game menu as a singleton state machine over GameMode, pausing or restoring
 * Time.timeScale as it moves between gaming, the pause menu, teaching panels and death. Start
 * looks up the canvas, panels and button labels by child path and hides them. Update polls
 * keyboard and joystick input to open the pause menu and to drive the help panel. Whenever a panel
 * opens, the canvas's parent is moved in front of the main camera and turned to face it, by rules
 * that depend on the scene name and GameSceneManager's scene state. Going back to the captain room
 * sets gapTime, which blocks the menu key until two chained Invokes clear it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SocialPlatforms;
using DG.Tweening;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to whichever MenuController wakes last, so a second one in a scene replaces the
    /// first.
    /// </summary>
    public static MenuController instance;

    GameObject mainCamera;
    GameObject dieCanvas;

    GameObject menuCanvas;
    /// <summary>
    /// The Canvas component of menuCanvas; its worldCamera is set to Camera.main each time the
    /// pause menu opens.
    /// </summary>
    Canvas menuCancanvas;
    /// <summary>
    /// Start replaces this array with four textures loaded from Resources, so any values assigned
    /// in the inspector are discarded.
    /// </summary>
    public Texture[] MenuButtonTexture;

    GameObject helpPanel;
    GameObject settingPanel;
    GameObject settings;
    /// <summary>
    /// Set by OpenHelpPanel and cleared by CloseHelpPanel or by closing the menu; while it is true,
    /// Update sends joystick button 1 and the vertical axis to the help panel.
    /// </summary>
    [HideInInspector]
    public bool isOpenHelpPanel;

    GameObject teachPanel;
    Text teachText;
    Image teachImage;

    [HideInInspector]
    public GameMode _currentGameMode;
    /// <summary>
    /// Reassigned every time a panel opens, either to the camera itself or to its parent rig,
    /// depending on the branch taken.
    /// </summary>
    Transform playerTrans;
    /// <summary>
    /// These two flags only drive the labels on the settings buttons in this class.
    /// </summary>
    bool isMusicOn;
    bool isSoundEffectOn;

    GameObject backButton;

    Text _musicButtonText;
    Text _soundEffectText;

    public AudioClip eyeClickClip;

    public GameObject FirstLevelTeach;
    public GameObject TeachImage;

    /// <summary>
    /// While true, the menu key is ignored; BackToCaptainRoom sets it and ReviveMenu clears it.
    /// </summary>
    bool gapTime = false;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // InitMenu must run before any mode change, because every panel reference comes from it;
        // if a child path is missing, FindChild returns null and the following member access
        // throws.
        InitMenu();
        MenuButtonTexture = new Texture[4];
        MenuButtonTexture[0] = Resources.Load("UI/Xuanzeanniu/button A") as Texture;
        MenuButtonTexture[1] = Resources.Load("UI/Xuanzeanniu/button B") as Texture;
        MenuButtonTexture[2] = Resources.Load("UI/Xuanzeanniu/button X") as Texture;
        MenuButtonTexture[3] = Resources.Load("UI/Xuanzeanniu/button Y") as Texture;
        eyeClickClip = Resources.Load("Audios/UI/Click") as AudioClip;
    }

    void InitMenu()
    {
        _currentGameMode = GameMode.Gaming;
        mainCamera = GameObject.FindWithTag("MainCamera");
        menuCanvas = gameObject.transform.FindChild("Canvas").gameObject;
        menuCancanvas = menuCanvas.GetComponent<Canvas>();
        helpPanel = menuCanvas.transform.FindChild("SettingPanels/HelpRootPanel").gameObject;
        settingPanel = menuCanvas.transform.FindChild("SettingPanels").gameObject;
        settings = menuCanvas.transform.FindChild("SettingPanels/Settings").gameObject;
        teachPanel = menuCanvas.transform.FindChild("TishiPanel").gameObject;
        teachText = teachPanel.transform.FindChild("Text").GetComponent<Text>();
        teachImage = teachPanel.transform.FindChild("Image").GetComponent<Image>();
        dieCanvas = transform.FindChild("DieCanvas").gameObject;
        _musicButtonText = settings.transform.FindChild("Music/Text").GetComponent<Text>();
        _soundEffectText = settings.transform.FindChild("SoundEffect/Text").GetComponent<Text>();
        // Everything starts hidden and only appears when a mode change shows it.
        teachText.gameObject.SetActive(false);
        menuCanvas.SetActive(false);
        teachPanel.SetActive(false);
        isMusicOn = true;
        isSoundEffectOn = true;
        isOpenHelpPanel = false;
    }

    void Update()
    {
        if (_currentGameMode == GameMode.Gaming || _currentGameMode == GameMode.Menu)
        {
            // The menu key only acts in Gaming mode, outside the Logo and PlanSence scenes, when
            // the scene state is not 2 and no return to the captain room is pending, so from here
            // it can only open the menu.
            if (Application.loadedLevelName != "Logo" && Application.loadedLevelName != "PlanSence"
                && GameSceneManager.GetInstance().GetSceneIdData(-1).GameState != 2
                && _currentGameMode == GameMode.Gaming && !gapTime)
            {
                // Accepts F, joystick button 10, or the key code with value 4.
                if (Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.JoystickButton10) || Input.GetKeyDown((KeyCode)4))
                {
                    ChangeGameMode();
                }
            }
        }

        if (isOpenHelpPanel && Input.GetKeyDown(KeyCode.Joystick1Button1))
        {
            CloseHelpPanel();
        }

        if (isOpenHelpPanel)
        {
            // GetAxis matches ±1 only at full deflection, and holding the stick there scrolls the
            // help panel by 5 units every frame.
            if (Input.GetAxis("Vertical") == -1)
            {
                HelpPanelGoDown();
            }
            else if (Input.GetAxis("Vertical") == 1)
            {
                HelpPanelGoUp();
            }
        }
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void PauseTime()
    {
        // With timeScale at 0, scaled time stops, which also stalls Invoke timers until time is
        // resumed.
        Time.timeScale = 0;
    }

    /// <summary>
    /// 减慢时间
    /// </summary>
    public void SlowTime()
    {
        Time.timeScale = 0.2f;
    }

    /// <summary>
    /// 恢复游戏
    /// </summary>
    public void ResumeTime()
    {
        Time.timeScale = 1;
    }

    public bool IsTeachState()
    {
        return GameMode.Teach == _currentGameMode;
    }

    /// <summary>
    /// 切换游戏模式
    /// </summary>
    public void ChangeGameMode()
    {
        // Opening branch: pauses, shows the menu with the help panel hidden, then places the
        // canvas in front of the player.
        if (_currentGameMode == GameMode.Gaming)
        {
            PauseTime();
            _currentGameMode = GameMode.Menu;
            menuCanvas.SetActive(true);
            helpPanel.SetActive(false);
            menuCancanvas.worldCamera = Camera.main;
            playerTrans = Camera.main.transform;

            if (GameSceneManager.GetInstance().GetSceneIdData(-1).GameState == 0)
            {
                playerTrans = Camera.main.transform;//直接获取玩家位置和方向
                // v is the camera's forward in world space and v1 is that direction flattened onto
                // the horizontal plane and normalized; looking 30° down, v=(0,-0.5,0.866) becomes
                // v1=(0,0,1), so the menu sits one unit ahead at eye height.
                Vector3 v = new Vector3(playerTrans.TransformDirection(new Vector3(0, 0, 1)).x, playerTrans.TransformDirection(new Vector3(0, 0, 1)).y, playerTrans.TransformDirection(new Vector3(0, 0, 1)).z);
                Vector3 v1 = new Vector3(v.x, 0f, v.z);
                float angle = Vector3.Angle(v1, v);
                float cosAngle = Mathf.Abs(Mathf.Cos(angle));
                v1 = v1 * (1 / cosAngle);
                v1 = Vector3.Normalize(v1);
                menuCanvas.gameObject.transform.parent.position = new Vector3(playerTrans.position.x + v1.x, playerTrans.position.y, playerTrans.position.z + v1.z);
            }
            else if (Application.loadedLevelName == "jiaoxue_01")
            {
                // Uses the camera's parent rig; only the x and z of the rig's local (0,1,1) are
                // used, so an unrotated rig puts the menu one unit ahead, and a rig turned 90°
                // about y puts it one unit along +x, raised 0.1.
                playerTrans = Camera.main.transform.parent;
                //菜单方位的修改
                menuCanvas.gameObject.transform.parent.position = new Vector3(playerTrans.position.x + playerTrans.TransformDirection(new Vector3(0, 1, 1)).x,
                    playerTrans.position.y + 0.1f, playerTrans.position.z + playerTrans.TransformDirection(new Vector3(0, 1, 1)).z);
            }
            else if (GameSceneManager.GetInstance().GetSceneIdData(-1).GameState == 1)
            {
                playerTrans = Camera.main.transform.parent;
                //菜单方位的修改
                menuCanvas.gameObject.transform.parent.position = new Vector3(playerTrans.position.x + playerTrans.TransformDirection(new Vector3(0, 1, 1)).x,
                    playerTrans.position.y, playerTrans.position.z + playerTrans.TransformDirection(new Vector3(0, 1, 1)).z);
            }
            else
            {
                menuCanvas.gameObject.transform.parent.position = new Vector3(playerTrans.position.x + playerTrans.TransformDirection(new Vector3(0, 1, 1)).x,
                    playerTrans.position.y, playerTrans.position.z + playerTrans.TransformDirection(new Vector3(0, 1, 1)).z);
            }

            //菜单角度的修改
            menuCanvas.gameObject.transform.parent.LookAt(Camera.main.transform, Vector3.up);
            // LookAt points the parent's forward at the camera; the 180° turn points it away, so
            // the camera views the canvas along its forward axis and sees it the right way round.
            menuCanvas.gameObject.transform.parent.Rotate(0, 180, 0);
            settingPanel.SetActive(true);
            settings.SetActive(true);

            // The gaze cursor is hidden while the menu is open; the closing branch below
            // re-enables the same cursor for the same scenes.
            if (Application.loadedLevelName == "Boarding_01" || Application.loadedLevelName == "KLH_VR_FPS")
            {
                GameObject cameraCursor = GameObject.Find("CameraCursor/Canvas/Image");
                cameraCursor.GetComponent<Image>().enabled = false;
            }
            else if (GameSceneManager.GetInstance().GetSceneIdData(-1).GameState == 0)
            {
                Camera.main.transform.FindChild("Cursor_xing").gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        else if (_currentGameMode == GameMode.Menu)
        {
            // Closing branch, reached only by calling ChangeGameMode directly, because Update does
            // not call it in Menu mode.
            ResumeTime();
            _currentGameMode = GameMode.Gaming;
            menuCanvas.SetActive(false);
            isOpenHelpPanel = false;
            if (Application.loadedLevelName == "Boarding_01" || Application.loadedLevelName == "KLH_VR_FPS")
            {
                GameObject cameraCursor = GameObject.Find("CameraCursor/Canvas/Image");
                cameraCursor.GetComponent<Image>().enabled = true;
            }
            else if (GameSceneManager.GetInstance().GetSceneIdData(-1).GameState == 0)
            {
                Camera.main.transform.FindChild("Cursor_xing").gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// 玩家死亡的时候切换模式
    /// </summary>
    public void ChangeGameModeToDeath()
    {
        // Only pauses and records the mode; no panel is shown here, and RestartCurrentScene later
        // hides dieCanvas.
        PauseTime();
        _currentGameMode = GameMode.Death;
    }

    public void ChangeGameModeToTeach(string tText, string imagePath = null)
    {
        // Outside CaptianRoom_01, the given text is shown; in that room, teaching only appears on
        // first play, and otherwise the call does nothing.
        if (Application.loadedLevelName != "CaptianRoom_01")
        {
            PauseTime();
            _currentGameMode = GameMode.Teach;
            menuCanvas.SetActive(true);
            teachPanel.SetActive(true);
            teachText.gameObject.SetActive(true);

            playerTrans = Camera.main.transform.parent;
            // The offset is (0,1,2), so teaching panels sit two units ahead of the rig rather than
            // the pause menu's one.
            menuCanvas.gameObject.transform.parent.position = new Vector3(playerTrans.position.x + playerTrans.TransformDirection(new Vector3(0, 1, 2)).x,
            playerTrans.position.y, playerTrans.position.z + playerTrans.TransformDirection(new Vector3(0, 1, 2)).z);
            // Resets the panel to opaque white.
            teachPanel.GetComponent<Image>().color = new Color(1, 1, 1, 1);


            menuCanvas.gameObject.transform.parent.LookAt(Camera.main.transform);
            menuCanvas.gameObject.transform.parent.Rotate(0, 180, 0);
            helpPanel.SetActive(false);
            settingPanel.SetActive(false);

            // Turns literal backslash-n pairs in the incoming text into real line breaks, so
            // "Press A\nto jump" is shown on two lines.
            teachText.text = tText.Replace("\\n", "\n");
            if (imagePath != null)
            {
                // The sprite is loaded from Resources on each call; a null imagePath hides the
                // image instead.
                teachImage.sprite = (Sprite)Resources.Load(imagePath, typeof(Sprite));
                teachImage.gameObject.SetActive(true);
            }
            else
            {
                teachImage.gameObject.SetActive(false);
            }
        }
        else if (Application.loadedLevelName == "CaptianRoom_01" && GameSceneManager.GetInstance().IsFirstPlayGame)
        {
            PauseTime();
            _currentGameMode = GameMode.Teach;
            menuCanvas.SetActive(true);
            teachPanel.SetActive(true);
            FirstLevelTeach.SetActive(true);
            playerTrans = Camera.main.transform;
            menuCanvas.transform.parent.position = new Vector3(playerTrans.position.x + playerTrans.TransformDirection(new Vector3(0, 1, 1)).x,
            playerTrans.position.y, playerTrans.position.z + playerTrans.TransformDirection(new Vector3(0, 1, 1)).z);
            menuCanvas.transform.parent.LookAt(Camera.main.transform);
            menuCanvas.gameObject.transform.parent.Rotate(0, 180, 0);
            TeachImage.SetActive(false);
            helpPanel.SetActive(false);
            settingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 恢复游戏模式
    /// </summary>
    public void ReviveGameMode()
    {
        // Leaves any mode for Gaming; it re-enables TeachImage and helpPanel, which the teaching
        // branches switched off, so the next menu opening starts from a known state.
        ResumeTime();
        _currentGameMode = GameMode.Gaming;
        if (Application.loadedLevelName == "CaptianRoom_01")
        {
            instance.FirstLevelTeach.SetActive(false);
        }
        menuCanvas.SetActive(false);
        teachPanel.SetActive(false);
        TeachImage.SetActive(true);
        helpPanel.SetActive(true);
    }

    public void ChangeMusicState()
    { 
        isMusicOn = !isMusicOn;
        // Toggles the flag and rewrites the label, which uses a full-width colon.
        _musicButtonText.text = isMusicOn ? "Music：On" : "Music：Off";
    }

    public void ChangeSoundEffectState()
    {
        isSoundEffectOn = !isSoundEffectOn;
        _soundEffectText.text = isSoundEffectOn ? "SoundEffect：On" : "SoundEffect：Off";
    }

    /// <summary>
    /// ReviveGameMode restores timeScale to 1 first, so the 1-second Invoke runs; then GotoCap
    /// switches scene and schedules ReviveMenu 2 seconds later, keeping the menu key blocked for
    /// about three seconds in total.
    /// </summary>
    public void BackToCaptainRoom()
    {
        ReviveGameMode();
        Invoke("GotoCap", 1f);
        gapTime = true;
    }

    private void GotoCap()
    {
        // Changes to the first scene before clearing the scene counter; both go through
        // GameSceneManager.
        GameSceneManager.GetInstance().GoToFirstScene();
        GameSceneManager.GetInstance().Clear_num_in_scene();
        Invoke("ReviveMenu", 2f);
    }

    private void ReviveMenu()
    {
        gapTime = false;
    }

    /// <summary>
    /// 重新开始当前场景
    /// </summary>
    public void RestartCurrentScene()
    {
        // Time is resumed first, because death and menu modes leave timeScale at 0.
        ResumeTime();
        GameSceneManager.GetInstance().ReStartCurrentScene();
        // The death canvas is hidden only if it is currently showing.
        if (dieCanvas.activeSelf)
        {
            dieCanvas.SetActive(false);
        }

    }


    /// <summary>
    /// 向帮助界面切换
    /// </summary>
    public void OpenHelpPanel()
    {
        helpPanel.SetActive(true);
        // Both animators need GoLeft and GoRight triggers; the settings slide out as the help
        // panel slides in, and CloseHelpPanel reverses this.
        settings.GetComponent<Animator>().SetTrigger("GoLeft");
        helpPanel.GetComponent<Animator>().SetTrigger("GoLeft");
        isOpenHelpPanel = true;
    }

    /// <summary>
    /// 向设置界面切换
    /// </summary>
    public void CloseHelpPanel()
    {
        settings.GetComponent<Animator>().SetTrigger("GoRight");
        helpPanel.GetComponent<Animator>().SetTrigger("GoRight");
        isOpenHelpPanel = false;
    }

    /// <summary>
    /// 帮助界面向上滑
    /// </summary>
    public void HelpPanelGoUp()
    {
        // Moves the help panel's first child by 5 world units per call; up subtracts from y and
        // down adds to it.
        RectTransform help = helpPanel.GetComponent<Transform>().GetChild(0).gameObject.GetComponent<RectTransform>();
        help.position = help.position + new Vector3(0, -5f, 0);
    }
    /// <summary>
    /// 帮助界面向下滑
    /// </summary>
    public void HelpPanelGoDown()
    {
        RectTransform help = helpPanel.GetComponent<Transform>().GetChild(0).gameObject.GetComponent<RectTransform>();
        help.position = help.position + new Vector3(0, 5f, 0);
    }

    /// <summary>
    /// 关闭应用
    /// </summary>
    public void GoToOculusHome()
    {
        // Application.Quit ends the player build and has no effect inside the editor.
        Application.Quit();
    }

}
