/*
 * Drives the game's scene flow, fades, pause menu, audio and analytics through a simulated host
 * and asserts what each component leaves behind. The tests lean on the GameTest helpers Boot,
 * Press, Logged and Host, which set up the scene and advance time. The static helpers here add the
 * pieces a scene would normally hold: Go changes scene and checks it loaded, Clip registers silent
 * audio clips of a chosen length, Rig builds a player camera with its cursor, and Cancel holds and
 * releases the back button. Exit checks a timed scene change against its delay. Many tests chain
 * several scene loads, so later asserts depend on state kept by the managers across loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Timed exits, fades, menu and back button, music and sound, analytics.</summary>
public class MenuFadeSoundTests : GameTest
{
    static GameSceneManager Scenes { get { return GameSceneManager.GetInstance(); } }
    static MenuController Menu { get { return MenuController.instance; } }
    /// <summary>
    /// Looked up again on every access, because a scene load can replace the audio manager object;
    /// the path spelling must match the object names in the scene.
    /// </summary>
    static AudioSource Music { get { return GameObject.Find("AuidoManager/BackGroundSound").GetComponent<AudioSource>(); } }
    /// <summary>
    /// Throws if the path is not found under the menu, so a renamed panel fails the test at the
    /// lookup.
    /// </summary>
    static GameObject MenuPart(string path) { return Menu.transform.Find(path).gameObject; }

    /// <summary>
    /// Loads a scene by name and gives it 2.5 seconds before checking that it is the loaded level.
    /// </summary>
    static void Go(string scene)
    {
        Scenes.GoToSceneByName(scene);
        Host.Run(2.5f);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    /// <summary>
    /// Registers a silent mono clip at 100 Hz under a resource path. The name is the text after the
    /// last slash, and the sample count is seconds times 100, so the clip lasts the given seconds.
    /// For example, Clip("Audios/Talking/Hello", 2) gives 200 samples named "Hello", which is why
    /// the once-sound length later reads 2.
    /// </summary>
    static void Clip(string path, float seconds)
    {
        Host.RegisterAsset(path, AudioClip.Create(path.Substring(path.LastIndexOf('/') + 1), (int)(seconds * 100), 1, 100, false));
    }

    /// <summary>The player rig of a scene: a parent at (5,0,5), its eye camera 1.5 up, turned right and looking down, with its gaze cursor.</summary>
    static Transform Rig()
    {
        // The eye sits at (5, 1.5, 5) in world space. A yaw of 90 points its flat forward along
        // world +x, so the menu is expected one unit away at eye.position + Vector3.right.
        var rig = new GameObject("Player");
        rig.transform.position = new Vector3(5, 0, 5);
        var cam = Player.Child(rig, "Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.localPosition = new Vector3(0, 1.5f, 0);
        cam.transform.localEulerAngles = new Vector3(30, 90, 0);
        // The cursor is a child of the camera, and the menu tests check that this renderer is
        // turned off while the menu is open.
        Player.Child(cam, "Cursor_xing").AddComponent<MeshRenderer>();
        return cam.transform;
    }

    /// <summary>
    /// Holds Cancel for the given number of seconds, then releases it. The extra step lets the
    /// release be seen, because the hold length is what separates a short press from a long hold.
    /// </summary>
    static void Cancel(float hold)
    {
        Host.SetButton("Cancel", true);
        Host.Run(hold);
        Host.SetButton("Cancel", false);
        Host.Step();
    }

    [Fact]
    public void FadeInOutFadesItsMaterialAndFlashRedFlashesItsImage()
    {
        var screen = new GameObject("Fade");
        screen.AddComponent<MeshRenderer>();
        var fade = screen.AddComponent<FadeInOut>();
        // Reads the renderer's material each time, so it sees the colour the fade has written most
        // recently.
        Func<float> alpha = () => screen.GetComponent<Renderer>().material.color.a;
        // The fade in starts by itself on creation, so alpha is about half at 0.25 s and fully
        // clear by 0.55 s.
        Host.Run(0.25f);
        Assert.InRange(alpha(), 0.4f, 0.6f);
        Host.Run(0.3f);
        Assert.Equal(0f, alpha());
        fade.fadetime = 1;
        // With a one-second fade time, out and back in reaches opaque by 1.9 s and is clear again
        // 0.7 s later.
        fade.FadeOutIn();
        Host.Run(1.9f);
        Assert.Equal(1f, alpha());
        Host.Run(0.7f);
        Assert.Equal(0f, alpha());

        var image = new GameObject("Flash").AddComponent<Image>();
        image.gameObject.AddComponent<FlashRed>();
        // The flash reaches full alpha within 0.2 s and is gone 0.2 s after that. Alpha is
        // compared to two decimal places.
        FlashRed.instance.BloodFlash();
        Host.Run(0.2f);
        Assert.Equal(1f, image.color.a, 2);
        Host.Run(0.2f);
        Assert.Equal(0f, image.color.a, 2);
    }

    [Fact]
    public void FadeInOutUISetsItsTriggersAndLoadsTheSceneAfterTheFadeOut()
    {
        Boot();
        var ui = FadeInOutUI.instance;
        var overlay = ui.transform.Find("FadeInOut").gameObject;
        var animator = overlay.GetComponent<Animator>();
        // The switcher is added so that the CloseThisGameObject message has a receiver that hides
        // the overlay.
        overlay.AddComponent<FadeInOutSiwtcher>();
        overlay.SendMessage("CloseThisGameObject");
        Assert.False(overlay.activeSelf);
        ui.GoDark();
        Assert.True(overlay.activeSelf && animator.GetBool("dark"));
        ui.GoBright();
        ui.GoNone();
        ui.FadeOutIn();
        Assert.True(animator.GetBool("bright") && animator.GetBool("none") && animator.GetBool("outin"));

        // GoToNextScene first sets the fade-out trigger and the changing flag. The scene stays the
        // same at 1.9 s and has switched by 2.1 s, and only then are the fade-in trigger and a
        // cleared flag expected.
        Scenes.GoToNextScene();
        Assert.True(animator.GetBool("out") && Scenes._isChangingScene);
        Host.Run(1.9f);
        Assert.Equal("CaptianRoom_01", Application.loadedLevelName);
        Host.Run(0.2f);
        Assert.Equal("gangkou_01", Application.loadedLevelName);
        Assert.True(animator.GetBool("in"));
        Assert.False(Scenes._isChangingScene);
    }

    [Fact]
    public void FadeInRoomCreatesTheManagersOnlyWhenNoneExist()
    {
        // The first FadeInRoom creates the scene, state and audio managers under their fixed
        // names.
        new GameObject("FadeInRoom").AddComponent<FadeInRoom>();
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent<SceneManager>());
        Assert.NotNull(GameObject.Find("StateManager").GetComponent<StateManager>());
        Assert.NotNull(GameObject.Find("AuidoManager").GetComponent<AudioEffectManager>());
        // A second FadeInRoom finds the managers already present, so exactly one audio manager
        // must remain.
        new GameObject("FadeInRoom").AddComponent<FadeInRoom>();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioEffectManager>());
    }

    [Fact]
    public void MenuKeyPausesAndPlacesTheMenuWhoseButtonsWork()
    {
        Boot();
        Go("gangkou_01");
        var eye = Rig();
        var cursor = eye.Find("Cursor_xing").GetComponent<MeshRenderer>();
        // Opening the menu pauses time, shows the settings panel but not help, and gives the menu
        // canvas the main camera.
        Press(KeyCode.F);
        Assert.Equal(GameMode.Menu, Menu._currentGameMode);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(MenuPart("Canvas").activeSelf && MenuPart("Canvas/SettingPanels/Settings").activeSelf);
        Assert.False(MenuPart("Canvas/SettingPanels/HelpRootPanel").activeSelf);
        Assert.Same(Camera.main, MenuPart("Canvas").GetComponent<Canvas>().worldCamera);
        Assert.True(Vector3.Distance(eye.position + Vector3.right, Menu.transform.position) < 1e-4f);
        Assert.False(cursor.enabled);

        Menu.OpenHelpPanel();
        var help = MenuPart("Canvas/SettingPanels/HelpRootPanel");
        Assert.True(help.activeSelf && help.GetComponent<Animator>().GetBool("GoLeft"));
        float y = help.transform.GetChild(0).position.y;
        // One frame of full downward stick scrolls the help content up by 5 units, checked to
        // three decimals.
        Host.SetAxis("Vertical", -1);
        Host.Step();
        Host.SetAxis("Vertical", 0);
        Assert.Equal(y + 5, help.transform.GetChild(0).position.y, 3);
        // This joystick button backs out of help and plays the settings panel's return animation.
        Press(KeyCode.Joystick1Button1);
        Assert.False(Menu.isOpenHelpPanel);
        Assert.True(MenuPart("Canvas/SettingPanels/Settings").GetComponent<Animator>().GetBool("GoRight"));

        // Each call toggles its setting. Music is toggled twice, so it ends On while sound effects
        // stay Off.
        Menu.ChangeMusicState();
        Menu.ChangeSoundEffectState();
        Assert.Equal("Music：Off", MenuPart("Canvas/SettingPanels/Settings/Music/Text").GetComponent<Text>().text);
        Assert.Equal("SoundEffect：Off", MenuPart("Canvas/SettingPanels/Settings/SoundEffect/Text").GetComponent<Text>().text);
        Menu.ChangeMusicState();
        Assert.Equal("Music：On", MenuPart("Canvas/SettingPanels/Settings/Music/Text").GetComponent<Text>().text);

        // The menu key does not close an open menu. Only ChangeGameMode returns to play, which
        // restores time scale 1 and the gaze cursor.
        Press(KeyCode.F);
        Assert.Equal(GameMode.Menu, Menu._currentGameMode);
        Menu.ChangeGameMode();
        Assert.Equal(GameMode.Gaming, Menu._currentGameMode);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(MenuPart("Canvas").activeSelf);
        Assert.True(cursor.enabled);

        Go("Boarding_01");
        Rig();
        // In this scene the aiming image under CameraCursor is the cursor that gets hidden, rather
        // than the camera's child renderer.
        var aim = Menu.transform.parent.Find("CameraCursor/Canvas/Image").GetComponent<Image>();
        Press(KeyCode.F);
        Assert.Equal(GameMode.Menu, Menu._currentGameMode);
        Assert.False(aim.enabled);
        Menu.ChangeGameMode();
        Assert.True(aim.enabled);
    }

    [Fact]
    public void MenuKeyIsRefusedInLockedScenesAndOutsideGamingMode()
    {
        Boot();
        Rig();
        // In the boot scene the menu key is ignored, so the mode stays Gaming.
        Press(KeyCode.F);
        Assert.Equal(GameMode.Gaming, Menu._currentGameMode);
        Go("gangkou_01");
        Rig();
        Menu.ChangeGameModeToDeath();
        Press(KeyCode.JoystickButton10);
        Assert.Equal(GameMode.Death, Menu._currentGameMode);
        // After reviving, one step has to pass before the menu key is accepted again.
        Menu.ReviveGameMode();
        Host.Step();
        Press(KeyCode.JoystickButton10);
        Assert.Equal(GameMode.Menu, Menu._currentGameMode);
    }

    [Fact]
    public void RestartAndBackToCaptainRoomGoThroughTheSceneManager()
    {
        Boot();
        Go("gangkou_01");
        var die = MenuPart("DieCanvas");
        die.SetActive(true);
        Menu.ChangeGameModeToDeath();
        // The marker is not kept across loads, so the reload destroys it, and Unity's overloaded
        // == then reports it as null.
        var marker = new GameObject("marker");
        Menu.RestartCurrentScene();
        Assert.False(die.activeSelf);
        Host.Run(2.5f);
        Assert.Equal("gangkou_01", Application.loadedLevelName);
        Assert.True(marker == null);

        // During the return to the captain's room the mode is Gaming, and the menu key is still
        // refused because a scene change is in progress. The scene arrives within 3.1 s.
        Menu.BackToCaptainRoom();
        Assert.Equal(GameMode.Gaming, Menu._currentGameMode);
        Press(KeyCode.F);
        Assert.Equal(GameMode.Gaming, Menu._currentGameMode);
        Host.Run(3.1f);
        Assert.Equal("CaptianRoom_01", Application.loadedLevelName);
    }

    [Fact]
    public void TeachHintShowsTheScenesTextInTheChosenLanguageAndClosesOnItsKey()
    {
        Boot(Language.English);
        Rig();
        // The hint appears about a second after creation and is cleared by the mouse button in the
        // first scene.
        new GameObject("Teach").AddComponent<KaichangTeach>();
        Host.Run(1.1f);
        Assert.True(Menu.IsTeachState());
        Assert.True(Menu.FirstLevelTeach.activeInHierarchy);
        Press(KeyCode.Mouse0);
        Assert.False(Menu.IsTeachState());
        Assert.False(Menu.FirstLevelTeach.activeInHierarchy);

        Go("jiaoxue_01");
        Rig();
        // In the teaching scene, an image path adds a sprite next to the text, and the hint pauses
        // time until the joystick button closes the panel.
        var teach = new GameObject("Teach").AddComponent<KaichangTeach>();
        teach.hasImage = true;
        teach.imagePath = "UI/Teach/Stick";
        Host.Run(1.1f);
        var text = MenuPart("Canvas/TishiPanel/Text").GetComponent<Text>();
        var image = MenuPart("Canvas/TishiPanel/Image").GetComponent<Image>();
        Assert.True(Menu.IsTeachState());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(text.gameObject.activeInHierarchy && image.gameObject.activeInHierarchy && image.sprite != null);
        Assert.Equal("Left stick:\nsteer the ship", text.text);
        Press(KeyCode.Joystick1Button0);
        Assert.False(Menu.IsTeachState());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(MenuPart("Canvas/TishiPanel").activeSelf);

        // Changing the language and calling StartTeach again rebuilds the text. With hasImage
        // false, the image object is switched off.
        StateManager.instance.language = Language.CNS;
        teach.hasImage = false;
        teach.StartTeach();
        Assert.Equal("看向一侧并扣动扳机：\n发射加农炮", text.text);
        Assert.False(image.gameObject.activeSelf);
    }

    [Fact]
    public void GearVRBackButtonOpensTheSystemMenuOnAHoldAndGoesBackOnAShortPress()
    {
        Boot();
        JoystickManager.isGearVR = true;
        new GameObject("OVRCameraRig").AddComponent<OVRManager>();
        // In the boot scene a short press goes back to the launcher, while a 0.8 s hold opens the
        // global menu instead and must not also go back.
        Assert.Contains("OVRManager.ReturnToLauncher()", Logged(() => Cancel(0.02f)));
        var log = Logged(() => Cancel(0.8f));
        Assert.Contains("OVRManager.PlatformUIGlobalMenu()", log);
        Assert.DoesNotContain("ReturnToLauncher", log);

        Go("gangkou_01");
        Rig();
        // In a game scene a short press opens the menu, a 0.5 s hold leaves it open, and another
        // short press closes it.
        Cancel(0.02f);
        Assert.Equal(GameMode.Menu, Menu._currentGameMode);
        Cancel(0.5f);
        Assert.Equal(GameMode.Menu, Menu._currentGameMode);
        Cancel(0.02f);
        Assert.Equal(GameMode.Gaming, Menu._currentGameMode);
        Go("manhua_01");
        // The back button does not open the menu in manhua_01.
        Cancel(0.02f);
        Assert.Equal(GameMode.Gaming, Menu._currentGameMode);
    }

    [Fact]
    public void MusicFollowsTheSceneTableAndSoundSettingsAreSaved()
    {
        // The clips are registered before Boot so that the scene table can find them by their
        // resource paths.
        Clip("Audios/BackMuisic/Harbor", 60);
        Clip("Audios/BackMuisic/Sea", 60);
        Clip("Audios/Talking/Hello", 2);
        Clip("Audios/UI/ok", 1);
        Boot();
        Go("gangkou_01");
        Assert.True(Music.isPlaying && Music.loop);
        Assert.Equal("Harbor", Music.clip.name);

        var ambience = new GameObject("Ambience").AddComponent<AudioSource>();
        ambience.gameObject.AddComponent<SoundController>();
        var sound = AudioEffectManager.Instance;
        // Turning background music off stops the music and also mutes each SoundController's
        // source, which takes one step to apply.
        sound.PlayBackgroundSetting(false);
        Host.Step();
        Assert.False(Music.isPlaying);
        Assert.Equal(0f, ambience.volume);
        sound.PlayBackgroundSetting(true);
        Host.Step();
        Assert.True(Music.isPlaying);
        Assert.Equal(1f, ambience.volume);

        var effect = GameObject.Find("AuidoManager/EffectSound").GetComponent<AudioSource>();
        // A one-shot moves the effect source to the given position before it plays.
        sound.SetAndPlayOnceSound("Hello", new Vector3(1, 2, 3));
        Assert.True(effect.isPlaying && effect.clip.name == "Hello" && effect.transform.position == new Vector3(1, 2, 3));
        Assert.Equal(2f, sound.GetCurrentOnceSoundLength());
        // With sound effects off, nothing plays from PlayOnceSound or PlayUiSound. Once they are
        // back on, the UI sound plays at once.
        sound.PlayOnceSoundSetting(false);
        Assert.False(effect.isPlaying);
        sound.PlayOnceSound();
        sound.PlayUiSound("ok");
        Assert.False(effect.isPlaying);
        sound.PlayOnceSoundSetting(true);
        sound.PlayUiSound("ok");
        Assert.True(effect.isPlaying);

        // The music-off setting survives the scene change: the new scene's clip is loaded but not
        // started.
        sound.PlayBackgroundSetting(false);
        Go("jiaoxue_01");
        Assert.False(AudioEffectManager.Instance.IsPlayBackgroundAudio);
        Assert.Equal("Sea", Music.clip.name);
        Assert.False(Music.isPlaying);
    }

    [Fact]
    public void PreToEndLetsTheOldTrackFinishBeforeTheNextScenesMusic()
    {
        Clip("Audios/BackMuisic/Manhua", 3);
        Clip("Audios/BackMuisic/Harbor", 60);
        Boot();
        // Managers that outlive the scene, as under a ManagerController in the persistent Manager.
        foreach (var name in new[] { "SceneManager", "AuidoManager", "StateManager" })
            UnityEngine.Object.DontDestroyOnLoad(GameObject.Find(name));
        Scenes.StartGame();
        Host.Run(2.5f);
        Assert.Equal("Manhua", Music.clip.name);
        // The next scene loads by 2.1 s while the three-second Manhua clip is still playing. It is
        // followed within another second by the looping Harbor track.
        Scenes.GoToNextScene();
        Host.Run(2.1f);
        Assert.Equal("gangkou_01", Application.loadedLevelName);
        Assert.Equal("Manhua", Music.clip.name);
        Assert.True(Music.isPlaying);
        Host.Run(1f);
        Assert.Equal("Harbor", Music.clip.name);
        Assert.True(Music.isPlaying && Music.loop);
    }

    /// <summary>
    /// Runs delay minus 0.1 seconds in 0.1 s frames and checks that the scene has not changed yet.
    /// It then allows 2.4 s for the fade and load. For example, Exit&lt;Ending&gt;(15, ...) runs
    /// 14.9 s first. The finally block puts 0.02 s frames back even if the run throws.
    /// </summary>
    static void Exit<T>(float delay, string next, Action<T> set = null) where T : Component
    {
        var c = new GameObject(typeof(T).Name).AddComponent<T>();
        if (set != null) set(c);
        Host.FrameTime = 0.1f;
        try { Host.Run(delay - 0.1f); } finally { Host.FrameTime = 0.02f; }
        Assert.NotEqual(next, Application.loadedLevelName);
        Host.Run(2.4f);
        Assert.Equal(next, Application.loadedLevelName);
    }

    [Fact]
    public void TimedExitsReachTheirNextSceneAfterTheirDelays()
    {
        Boot();
        Scenes.StartGame();
        Host.Run(2.5f);
        Exit<Ending>(15, "gangkou_01");
        Exit<ChangeSceneByTime>(3, "jiaoxue_01", c => c.DelayTime = 3);
        Exit<GoHaiTan>(42, "Dengchuan_01");
        Exit<HaiDiChenChuan>(47, "Boarding_01");
        Exit<Jingyudu>(37, "gensui_02");
        // This exit is driven by the Finish message rather than a timer, and the next scene is
        // reached 2.1 s later.
        new GameObject("Haiguai").AddComponent<HaiguaiSwallow>().SendMessage("Finish");
        Host.Run(2.1f);
        Assert.Equal("gaizhuangjiaoxue_01", Application.loadedLevelName);
        Exit<Starting>(9, "CaptianRoom_01");
        // A Logo set to fade out uses a FadeInOut found in the scene, so one is created before it.
        var fade = new GameObject("Fade");
        fade.AddComponent<MeshRenderer>();
        fade.AddComponent<FadeInOut>();
        Exit<Logo>(3, "Ending", l => { l.inout = true; l.staytime = 1; });
    }

    [Fact]
    public void LogoWithoutTheFadePlaysTheCartoonAfterTheLogo()
    {
        var fade = new GameObject("Fade");
        fade.AddComponent<MeshRenderer>();
        fade.AddComponent<FadeInOut>();
        // With inout left at its default, the logo trigger is set by 2.8 s. The cartoon, skip and
        // star objects appear only between 2.8 and 3.0 s.
        var logo = new GameObject("Logo").AddComponent<Logo>();
        logo.logoobj = new GameObject("logo");
        var logoAnimator = logo.logoobj.AddComponent<Animator>();
        var cartoon = new GameObject("cartoon").AddComponent<Animation>();
        cartoon.clip = new AnimationClip { name = "cartoon" };
        logo.animationobj = cartoon.gameObject;
        logo.tiaoguoobj = new GameObject("skip");
        logo.xingobj = new GameObject("star");
        Host.Run(2.8f);
        Assert.True(logoAnimator.GetBool("play"));
        Assert.False(cartoon.isPlaying || logo.tiaoguoobj.activeSelf || logo.xingobj.activeSelf);
        Host.Run(0.2f);
        Assert.True(cartoon.isPlaying && logo.tiaoguoobj.activeSelf && logo.xingobj.activeSelf);
    }

    [Fact]
    public void MyDataStartsASessionAndReportsItWhenTheMenuQuits()
    {
        Boot();
        MyData data = null;
        // The session start is logged on the first step after the component is added.
        Assert.Contains("TalkingDataPlugin.SessionStarted(YOUR_TALKINGDATA_APP_ID, UWA_V1.01)",
            Logged(() => { data = new GameObject("MyData").AddComponent<MyData>(); Host.Step(); }));
        // Playing for 42 s and then changing scene makes the quit event carry that scene name and
        // a play-time bucket.
        Host.Run(42f);
        Go("gangkou_01");
        Assert.True(data != null);
        // Quitting through the menu reports the quit event, stops the session and destroys both
        // MyData and the menu within 10 s.
        var log = Logged(() => { Menu.GoToOculusHome(); Host.Run(10f); });
        Assert.Contains("TalkingDataPlugin.TrackEventWithParameters(Data, , {QuitScence=gangkou_01, PlayTime=大于1分钟})", log);
        Assert.Contains("TalkingDataPlugin.SessionStoped()", log);
        Assert.True(data == null && Menu == null);
    }

    [Fact]
    public void ReadexcelKeysManagerControllerAndTimeWarpWithoutHeadset()
    {
        var debug = new GameObject("Debug");
        debug.AddComponent<readexcel>();
        var timeWarp = debug.AddComponent<OVRTimeWarp>();
        // Key A turns the time-warp component off within half a second, and key S logs the entry
        // for item 1005.
        Press(KeyCode.A);
        Host.Run(0.5f);
        Assert.False(timeWarp.enabled);
        Assert.Contains("id：1005这个物件是： Gold from a sunken chest模型是：0", Logged(() => Press(KeyCode.S)));

        var managers = new GameObject("Managers").AddComponent<ManagerController>();
        managers.SceneManager = (GameObject)Resources.Load("Manager/SceneManager");
        managers.AuidoManager = (GameObject)Resources.Load("Manager/AuidoManager");
        managers.StateManager = (GameObject)Resources.Load("Manager/StateManager");
        // The clone gets a child before the first step, so it keeps only that one child. The empty
        // original creates its three managers from the prefab references.
        var filled = UnityEngine.Object.Instantiate(managers.gameObject);
        new GameObject("child").transform.SetParent(filled.transform);
        Host.Step();
        Assert.Equal(3, managers.transform.childCount);
        Assert.NotNull(managers.GetComponentInChildren<AudioEffectManager>());
        Assert.NotNull(managers.GetComponentInChildren<StateManager>());
        Assert.Equal(1, filled.transform.childCount);
    }
}
