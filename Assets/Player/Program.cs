// The example that plays the engine's part and starts the game: it sets the stand-in engine's scene list (the build settings) and paths,
// registers the prefabs the boot loads (prefabs and scenes are engine assets, so they are built here in their plainest form),
// creates the first scene's objects as the scene would, and runs frames for the simulated seconds given on the command line.
// Usage: mono Player.exe [seconds=20] [persistent data folder=./PersistentData]
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public static void Main(string[] args)
    {
        Setup(args.Length > 1 ? args[1] : "PersistentData");
        Host.SceneLoaded += BuildScene;
        BuildFirstScene();
        Host.Run(args.Length > 0 ? float.Parse(args[0]) : 20f);
    }

    /// <summary>Scene list from the game's own GameSceneLoader, data paths, and the prefabs the boot loads.</summary>
    public static void Setup(string persistentDataPath)
    {
        Host.Scenes = new GameSceneLoader().sceneNames.Concat(new[] { "Landmap_Town_Public_02_line" }).ToArray(); // loaded by ScenceInit_1/_2
        Host.StreamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
        Host.PersistentDataPath = persistentDataPath;
        Host.Reset();

        var manager = Host.NewPrefab("Manager/Manager");
        manager.AddComponent<Manager>();
        Child(manager, "CameraCursor/Canvas").AddComponent<Canvas>();
        Child(manager, "CameraCursor/Canvas/Text").AddComponent<Text>();
        Child(manager, "CameraCursor/Canvas/Image").AddComponent<Image>();
        Child(manager, "FadeInOutUI").AddComponent<FadeInOutUI>();
        Child(manager, "FadeInOutUI/FadeInOut").AddComponent<Animator>();
        var menu = Child(manager, "MenuController").AddComponent<MenuController>();
        Child(manager, "MenuController/DieCanvas");
        Child(manager, "MenuController/Canvas").AddComponent<Canvas>();
        Child(manager, "MenuController/Canvas/SettingPanels/HelpRootPanel").AddComponent<Animator>();
        Child(manager, "MenuController/Canvas/SettingPanels/HelpRootPanel/Content").AddComponent<RectTransform>();
        Child(manager, "MenuController/Canvas/SettingPanels/Settings").AddComponent<Animator>();
        Child(manager, "MenuController/Canvas/SettingPanels/Settings/Music/Text").AddComponent<Text>();
        Child(manager, "MenuController/Canvas/SettingPanels/Settings/SoundEffect/Text").AddComponent<Text>();
        Child(manager, "MenuController/Canvas/TishiPanel/Text").AddComponent<Text>();
        Child(manager, "MenuController/Canvas/TishiPanel/Image").AddComponent<Image>();
        Child(manager, "MenuController/Canvas/TishiPanel").AddComponent<Image>();
        menu.FirstLevelTeach = Child(manager, "MenuController/Canvas/TishiPanel/FirstLevelTeach");
        menu.TeachImage = Child(manager, "MenuController/Canvas/TishiPanel/TeachImage");

        Host.NewPrefab("Manager/SceneManager").AddComponent<SceneManager>();
        Host.NewPrefab("Manager/StateManager").AddComponent<StateManager>();
        var audio = Host.NewPrefab("Manager/AuidoManager");
        audio.AddComponent<AudioEffectManager>();
        Child(audio, "BackGroundSound").AddComponent<AudioSource>();
        Child(audio, "EffectSound").AddComponent<AudioSource>();
        Host.RegisterAsset("Audios/BackMuisic/CaptainRoom", AudioClip.Create("CaptainRoom", 60 * 44100, 1, 44100, false));
    }

    /// <summary>The boot scene: the scene managers, then StartGameManager, which loads the tables and starts the first level.</summary>
    public static void BuildFirstScene(Language language = Language.CNS)
    {
        BuildScene(Application.loadedLevelName);
        var start = new GameObject("StartGameManager");
        start.SetActive(false);
        var manager = start.AddComponent<StartGameManager>();
        manager.OnlyLoadExcel = false;
        manager.language = language;
        start.SetActive(true);
    }

    /// <summary>What every scene holds: a camera and the object whose FadeInRoom creates the scene managers when missing.</summary>
    public static void BuildScene(string sceneName)
    {
        new GameObject("Main Camera").tag = "MainCamera";
        new GameObject("FadeInRoom").AddComponent<FadeInRoom>();
    }

    /// <summary>Finds or creates the child at a "a/b/c" path.</summary>
    public static GameObject Child(GameObject root, string path)
    {
        var t = root.transform;
        foreach (var name in path.Split('/'))
        {
            var next = t.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.gameObject;
    }
}
