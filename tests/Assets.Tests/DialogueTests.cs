/*
 * Drives the dialogue systems through hand-built scenes. Each test first calls Enter, which loads
 * the language tables, registers the voice clips and switches to the scene. It then builds NPC
 * hierarchies with Npc, Talker or Wreck. The NPCs are driven with ray messages (RayIn, RayClick,
 * RayOut), key presses, animator Play calls and animation-event messages, while Host.Step and
 * Host.Run advance time. Checks read the shown line through Said, canvas and icon state through
 * Shows and Up, animator bools, and the effect AudioSource that several talkers share.
 */
using System;
using Assets.Scripts.Chat;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>NPC dialogue, subtitles and hints. Each test builds the NPC objects its job needs; where the engine's
/// animator would enter a line's state it calls Play, and animation events are sent as messages, as the engine would.</summary>
public class DialogueTests : GameTest
{
    /// <summary>
    /// The drunk's two lines as the tests expect them in Chinese. The Drunk variants add the
    /// speaker name and a newline in front, which is the form TiShiManagerBase talkers and TalkUI
    /// show; Chat_NPC shows the bare line.
    /// </summary>
    const string Hic = "嗝……沉船里有宝藏……", Who = "谁敢打扰我喝酒？", DrunkHic = "醉鬼\n" + Hic, DrunkWho = "醉鬼\n" + Who;

    /// <summary>Boots with the language (tables loaded), registers the voices, then goes to the scene.</summary>
    static void Enter(string scene, Language language = Language.CNS)
    {
        // Each voice is registered under Audios/Talking/ as a mono clip of 44100 samples at 44100
        // Hz, one second long, so checks on AudioSource.clip.name can match these names.
        foreach (var n in "Jiuguan_1_1 Jiuguan_2_1 Jiuguan_2_2 Hit_GunButt_PistolWhip2 haidichenchuan_1_1 haidichenchuan_2_1 haidichenchuan_3_1".Split(' '))
            Host.RegisterAsset("Audios/Talking/" + n, AudioClip.Create(n, 44100, 1, 44100, false));
        Player.BuildScene(Application.loadedLevelName);
        var start = new GameObject("StartGameManager");
        // The object is deactivated before StartGameManager is added, so the component's Awake
        // does not run inside AddComponent; SetActive(true) then wakes it with the language
        // already set.
        start.SetActive(false);
        start.AddComponent<StartGameManager>().language = language;
        start.SetActive(true);
        Host.Run(1f);
        // The scene is changed only after one second of boot time; the 2.5 s wait after it is the
        // same wait the tests use after every later scene change before checking the loaded level.
        GameSceneManager.GetInstance().GoToSceneByName(scene);
        Host.Run(2.5f);
    }

    /// <summary>
    /// With a parent, SetParent(parent, false) keeps local values, so pos becomes the position
    /// relative to the parent; without one, pos is the world position.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3 pos = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        return go;
    }

    /// <summary>
    /// Looked up afresh on every access through the EffectSound child of AudioEffectManager, so the
    /// check always reads the source the game is using at that moment.
    /// </summary>
    static AudioSource Effect { get { return AudioEffectManager.Instance.transform.Find("EffectSound").GetComponent<AudioSource>(); } }

    /// <summary>
    /// Tagged MainCamera so Camera.main resolves to it; the RayAttack mask ~0 has every bit set, so
    /// its ray can hit colliders on any layer.
    /// </summary>
    static Transform Eye()
    {
        var eye = Obj("Eye");
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        eye.AddComponent<RayAttack>().rayMask = ~0;
        return eye.transform;
    }

    /// <summary>
    /// Builds the prompt chain TiShi_Canvas &gt; TiShi_Image &gt; TiShi_Text; ImageMatchText is
    /// added last, once the image and text beneath it exist.
    /// </summary>
    static void Canvas(Transform parent)
    {
        var canvas = Obj("TiShi_Canvas", parent);
        canvas.AddComponent<RectTransform>();
        Obj("TiShi_Text", Obj("TiShi_Image", canvas.transform).AddComponent<RectTransform>()).AddComponent<Text>();
        canvas.AddComponent<ImageMatchText>();
    }

    /// <summary>
    /// Passing true includes inactive children, so the line can be read even while its canvas is
    /// hidden; it returns the first Text found under the component.
    /// </summary>
    static string Said(Component c) { return c.GetComponentInChildren<Text>(true).text; }
    static bool Shows(Component c) { return Up(c, "TiShi_Canvas"); }
    /// <summary>
    /// Reports the named object's own activeSelf flag, not whether it is visible through its
    /// parents. Array.Find returns null when no name matches, so a wrong name throws a
    /// NullReferenceException instead of returning false.
    /// </summary>
    static bool Up(Component c, string name) { return Array.Find(c.GetComponentsInChildren<Transform>(true), t => t.name == name).gameObject.activeSelf; }

    /// <summary>A ChatBase NPC as its prefab is: collider, animator, the "TiShi 1" prompt with its canvas and icon.</summary>
    static Chat_NPC Npc(string name, Vector3 pos, int section, ChatType type, Transform parent = null)
    {
        var go = Obj(name, parent, pos);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Animator>();
        var tishi = Obj("TiShi 1", go.transform);
        Canvas(tishi.transform);
        Obj("Tishitubiao", tishi.transform).AddComponent<Animator>();
        // The prompt hierarchy is built before Chat_NPC is added, so it already exists when the
        // component's Awake runs inside AddComponent on this active object.
        var npc = go.AddComponent<Chat_NPC>();
        npc.SectionId = section;
        npc.ChatType = type;
        return npc;
    }

    /// <summary>A TiShiManagerBase NPC: animator and AnimationEventFunc on the body, the talker on its "TiShi" child.</summary>
    static T Talker<T>(string name, int section) where T : TiShiManagerBase
    {
        // The talker sits on the TiShi child, while Animator and AnimationEventFunc sit on the
        // parent. Tests therefore send animation events such as StartTalking and EndTalking to the
        // parent through Anim.
        var root = Obj(name);
        root.AddComponent<Animator>();
        root.AddComponent<AnimationEventFunc>();
        var tishi = Obj("TiShi", root.transform);
        tishi.AddComponent<BoxCollider>();
        Canvas(tishi.transform);
        Obj("TiShi_Icon", tishi.transform);
        var t = tishi.AddComponent<T>();
        t.SectionId = section;
        return t;
    }

    /// <summary>
    /// GetComponentInParent checks the component's own object first. For a Chat_NPC it returns the
    /// body animator, not the one on Tishitubiao; for a talker on TiShi it returns the one on the
    /// body above.
    /// </summary>
    static Animator Anim(Component c) { return c.GetComponentInParent<Animator>(); }
    /// <summary>
    /// Tests add an Animator, a collider or a Rigidbody to this object as each scenario needs.
    /// </summary>
    static GameObject Hero() { var p = Obj("Player"); p.tag = "Player"; return p; }

    [Fact]
    public void ClickingTheTavernDrunkPlaysHisLinesStopsTheKeeperAndHisEndingKnocksHimOut()
    {
        Enter("Zhucheng_Jiuguan");
        var eye = Eye();
        // Keeper and drunk share this ChatStop_NPC parent; the test expects a click on the drunk
        // to hide the keeper's canvas and stop his voice.
        var room = Obj("NPCs").AddComponent<ChatStop_NPC>().transform;
        var keeper = Npc("LaoBan", new Vector3(3, 0, 0), 1, ChatType.OneByOne_Auto_Cycle, room);
        var drunk = Npc("JiuGui", new Vector3(0, 0, 3), 2, ChatType.OneByOne_NeedClick, room);
        drunk.SpecialChatType = SpecialChatType.JiuGuan_JiuGui;
        // The drunk's RayCollider child starts inactive. His second line is expected to switch it
        // on, and the knockout click to switch it off again.
        var eyeTrigger = Obj("RayCollider", drunk.transform);
        eyeTrigger.SetActive(false);
        var playerAnim = Hero().AddComponent<Animator>();
        var anim = Anim(drunk);
        // The drunk's animator gets a controller with a single 2-second down_01 clip. After the
        // knockout click, the tavern must still be loaded 3.1 s in, and Dubochuan_lushang 6.1 s
        // in.
        anim.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "down_01", length = 2f } } };
        Host.Step();
        Host.Step();
        Assert.True(Up(drunk, "Tishitubiao"));
        Assert.False(Shows(drunk));
        Assert.True(anim.GetBool("idle"));

        // A 90° turn about Y makes the eye look along +X at the keeper at (3,0,0). The turn back
        // faces +Z and the drunk at (0,0,3). Space then acts as the click on whatever the eye's
        // ray hits.
        eye.Rotate(0, 90, 0);
        Host.Step();
        // One step passes before the press, so the ray reflects the new facing.
        Press(KeyCode.Space);
        Assert.True(Shows(keeper));
        Assert.True(keeper.GetComponent<AudioSource>().isPlaying);
        eye.Rotate(0, -90, 0);
        Host.Step();
        Press(KeyCode.Space);
        Assert.False(Shows(keeper));
        Assert.False(keeper.GetComponent<AudioSource>().isPlaying);
        Assert.True(Shows(drunk));
        // The first click shows sentence 1, plays Jiuguan_2_1 on the drunk's own AudioSource and
        // raises talk_01.
        Assert.Equal(Hic, Said(drunk));
        Assert.Equal("Jiuguan_2_1", drunk.GetComponent<AudioSource>().clip.name);
        Assert.True(drunk.GetComponent<AudioSource>().isPlaying);
        Assert.True(anim.GetBool("talk_01"));
        Host.Run(2f);
        Assert.True(Shows(drunk));   // the line waits for the animator to enter its state
        // Entering talk_01 starts the line's timing. 1.2 s later the canvas is hidden, but talk_02
        // stays down, because OneByOne_NeedClick needs a click for each line.
        anim.Play("talk_01");
        Host.Run(1.2f);
        Assert.False(Shows(drunk));
        Assert.False(anim.GetBool("talk_02"));

        // The second click moves to sentence 2 and raises talk_02.
        Press(KeyCode.Space);
        Assert.Equal(Who, Said(drunk));
        Assert.True(anim.GetBool("talk_02"));
        anim.Play("talk_02");
        Host.Run(1.2f);
        Assert.False(Shows(drunk));
        Assert.False(Up(drunk, "Tishitubiao"));   // the drunk shows no prompt once talked to
        Assert.True(eyeTrigger.activeSelf);

        // A click after both lines is the knockout. The RayCollider goes off, the player's anim_01
        // rises, and the effect source switches to the hit sound; down_01 follows 0.3 s later.
        Press(KeyCode.Space);
        Assert.False(eyeTrigger.activeSelf);
        Assert.True(playerAnim.GetBool("anim_01"));
        Assert.Equal("Hit_GunButt_PistolWhip2", Effect.clip.name);
        Host.Run(0.3f);
        Assert.True(anim.GetBool("down_01"));
        // At 3.1 s after the click the tavern is still loaded; at 6.1 s the scene is
        // Dubochuan_lushang.
        Host.Run(2.8f);
        Assert.Equal("Zhucheng_Jiuguan", Application.loadedLevelName);
        Host.Run(3f);
        Assert.Equal("Dubochuan_lushang", Application.loadedLevelName);
    }

    [Fact]
    public void AnNpcWithoutItsPromptTakesOneFromThePrefab()
    {
        Enter("Zhucheng_Jiuguan");
        Eye();
        // Registers a prompt prefab under Prefabs/TiShi/TiShi 1, built with the same canvas and
        // icon as Npc, for an NPC that has no prompt child of its own.
        var prompt = Host.NewPrefab("Prefabs/TiShi/TiShi 1");
        Canvas(prompt.transform);
        Obj("Tishitubiao", prompt.transform).AddComponent<Animator>();
        var go = Obj("JiuGui", null, new Vector3(0, 0, 3));
        go.AddComponent<BoxCollider>();
        go.AddComponent<Animator>();
        var npc = go.AddComponent<Chat_NPC>();
        // After one step the copy must sit under the NPC at the path TiShi 1/TiShi_Canvas, with
        // its canvas still hidden.
        Host.Step();
        Assert.NotNull(npc.transform.Find("TiShi 1/TiShi_Canvas"));
        Assert.False(Shows(npc));
    }

    [Fact]
    public void EachChatTypeStepsThroughTheSectionByItsRule()
    {
        Enter("Zhucheng_Jiuguan");
        Eye();
        var cycle = Npc("Cycle", new Vector3(-2, 0, 3), 2, ChatType.OneByOne_Auto_Cycle);
        var stay = Npc("Stay", new Vector3(2, 0, 3), 2, ChatType.OneByOne_Auto_StayAtLast);
        var noAnim = Npc("NoAnim", new Vector3(-4, 0, 3), 2, ChatType.NoAnim_OneByOne_Cycle);
        var click = Npc("Click", new Vector3(4, 0, 3), 2, ChatType.NoAnim_OneByOne_Click);
        var far = Npc("Far", new Vector3(0, 0, 12), 2, ChatType.NoAnim_OneByOne_Click);
        Host.Step();
        // Every NPC is clicked by message rather than by ray. Far sits 12 units out while the
        // others are at 3, and it must still show no icon after RayIn.
        foreach (var n in new ChatBase[] { cycle, stay, noAnim, click, far }) n.SendMessage("RayClick");
        far.SendMessage("RayIn");
        Host.Step();
        Assert.False(Up(far, "Tishitubiao"));
        // The two animated types wait for talk_01 before their line runs, while
        // NoAnim_OneByOne_Cycle advances by itself. After 1.2 s all three show sentence 2, and the
        // Click NPC's line is already hidden.
        Anim(cycle).Play("talk_01");
        Anim(stay).Play("talk_01");
        Host.Run(1.2f);
        foreach (var n in new ChatBase[] { cycle, stay, noAnim }) Assert.Equal(Who, Said(n));
        Assert.False(Shows(click));
        Anim(cycle).Play("talk_02");
        Anim(stay).Play("talk_02");
        Host.Run(1.2f);
        // After the second 1.2 s, the Cycle and NoAnim types have wrapped back to sentence 1 and
        // StayAtLast remains on sentence 2. A further click leaves Stay on sentence 2 and moves
        // Click on to sentence 2.
        foreach (var n in new ChatBase[] { cycle, stay, noAnim }) Assert.False(Shows(n));
        Assert.Equal(Hic, Said(cycle));
        Assert.Equal(Hic, Said(noAnim));
        Assert.Equal(Who, Said(stay));
        foreach (var n in new ChatBase[] { stay, click }) n.SendMessage("RayClick");
        Assert.Equal(Who, Said(stay));
        Assert.Equal(Who, Said(click));
    }

    [Fact]
    public void LookTalkingNormalAnswersAClickByItsTalkType()
    {
        Enter("Zhucheng_Jiuguan");
        var one = Talker<LookTalkingNormal>("One", 2);
        var loop = Talker<LookTalkingNormal>("Loop", 2);
        var once = Talker<LookTalkingNormal>("Once", 2);
        var kulou = Talker<LookTalkinHaidikulou>("Kulou", 2);
        // kulouTalked on the talker's own object is expected to record the click in hasTalked.
        kulou.gameObject.AddComponent<kulouTalked>();
        // NoAnimOneWord answers with one line and no animation. OneAnimLoopWord is paced by
        // animation events. PlayAnimByTime_OnlyOneTime plays its lines by time, once.
        one.Type = kulou.Type = TalkType.NoAnimOneWord;
        loop.Type = TalkType.OneAnimLoopWord;
        once.Type = TalkType.PlayAnimByTime_OnlyOneTime;
        Host.Step();
        one.SendMessage("RayIn");
        Assert.True(Up(one, "TiShi_Icon"));
        // All four are clicked together. The NoAnimOneWord talker shows its line with the speaker
        // name at once and plays Jiuguan_2_1 on the shared effect source.
        foreach (var t in new TiShiManagerBase[] { one, loop, once, kulou }) t.SendMessage("RayClick");
        Assert.True(kulou.GetComponent<kulouTalked>().hasTalked);
        Assert.True(Shows(one));
        Assert.Equal(DrunkHic, Said(one));
        Assert.Equal("Jiuguan_2_1", Effect.clip.name);

        // OneAnimLoopWord only raises talk_01 on the click, and the text appears on StartTalking.
        // EndTalking brings the icon back, and the next click moves on to talk_02 and sentence 2.
        Assert.True(Anim(loop).GetBool("talk_01"));
        Anim(loop).SendMessage("StartTalking");
        Assert.Equal(DrunkHic, Said(loop));
        Anim(loop).SendMessage("EndTalking");
        Assert.True(Up(loop, "TiShi_Icon"));
        loop.SendMessage("RayClick");
        Assert.True(Anim(loop).GetBool("talk_02"));
        Anim(loop).SendMessage("StartTalking");
        Assert.Equal(DrunkWho, Said(loop));

        // PlayAnimByTime_OnlyOneTime shows its line once the animator enters talk_01. After 1.2 s
        // it raises talk_02 and starts Jiuguan_2_2, and by then One's single line has also timed
        // out with its icon back.
        Assert.True(Anim(once).GetBool("talk_01"));
        Anim(once).Play("talk_01");
        Host.Step();
        Assert.True(Shows(once));
        Host.Run(1.2f);
        Assert.False(Shows(one));
        Assert.True(Up(one, "TiShi_Icon"));
        Assert.True(Anim(once).GetBool("talk_02"));
        Assert.Equal("Jiuguan_2_2", Effect.clip.name);
        Anim(once).Play("talk_02");
        Host.Step();
        Assert.Equal(DrunkWho, Said(once));
        Host.Run(1.2f);
        Assert.False(Shows(once));
        Assert.True(Up(once, "TiShi_Icon"));
    }

    [Fact]
    public void TheTavernKeeperRepeatsAndTheDrunkFallsAfterHisSecondClick()
    {
        Enter("Zhucheng_Jiuguan");
        var keeper = Talker<Talking_JiuGuan_LaoBan>("LaoBan", 1);
        var drunk = Talker<Talking_JiuGuan_JiuGui>("JiuGui", 2);
        var eyeTrigger = Obj("RayCollider", drunk.transform.parent);
        var player = Hero();
        player.AddComponent<Animator>();
        Host.Step();
        // Section 1 has one line, and two full rounds must give the same text and voice, so the
        // keeper repeats without advancing; EndTalking hides the canvas each time.
        for (int i = 0; i < 2; i++)
        {
            keeper.SendMessage("RayIn");
            Assert.True(Up(keeper, "TiShi_Icon"));
            keeper.SendMessage("RayClick");
            Anim(keeper).SendMessage("StartTalking");
            Assert.Equal("酒馆老板\n想打听消息？先来一杯。", Said(keeper));
            Assert.Equal("Jiuguan_1_1", Effect.clip.name);
            Anim(keeper).SendMessage("EndTalking");
            Assert.False(Shows(keeper));
        }

        // The drunk's first click speaks sentence 1 and turns on the RayCollider next to the TiShi
        // child. Looking away and back leaves it on and brings no icon.
        drunk.SendMessage("RayIn");
        drunk.SendMessage("RayClick");
        Assert.True(Anim(drunk).GetBool("talk_01"));
        Anim(drunk).SendMessage("StartTalking");
        Assert.Equal(DrunkHic, Said(drunk));
        Anim(drunk).SendMessage("EndTalking");
        Assert.True(eyeTrigger.activeSelf);
        drunk.SendMessage("RayOut");
        drunk.SendMessage("RayIn");
        Assert.True(eyeTrigger.activeSelf);
        Assert.False(Up(drunk, "TiShi_Icon"));
        // The second click is the knockout. The player's anim_01 rises at once and down_01 after
        // 0.3 s. StartSecondAnim turns the RayCollider off, and after EndSecondAnim,
        // Dubochuan_lushang must be loaded within 2.5 s.
        drunk.SendMessage("RayClick");
        Assert.True(player.GetComponent<Animator>().GetBool("anim_01"));
        Host.Run(0.3f);
        Assert.True(Anim(drunk).GetBool("down_01"));
        Anim(drunk).SendMessage("StartSecondAnim");
        Assert.False(eyeTrigger.activeSelf);
        Anim(drunk).SendMessage("EndSecondAnim");
        Host.Run(2.5f);
        Assert.Equal("Dubochuan_lushang", Application.loadedLevelName);
    }

    [Fact]
    public void TalkingNpcsTalkInTurn()
    {
        Enter("Zhucheng_Jiuguan");
        var a = Talker<LookTalkingNormal>("A", 1);
        var b = Talker<LookTalkingNormal>("B", 2);
        var c = Talker<LookTalkingNormal>("C", 1);
        // TalkingNpcs runs a, b and c in array order. Each turn starts only after the previous
        // talker's lines end, so c's talk_01 stays down through both of b's lines.
        Obj("Talks").AddComponent<TalkingNpcs>().lookTalkings = new[] { a, b, c };
        Host.Run(1.1f);
        Assert.True(Anim(a).GetBool("talk_01"));
        Anim(a).Play("talk_01");
        Host.Step();
        Assert.True(Shows(a));
        Host.Run(1.2f);
        Assert.False(Shows(a));
        Assert.True(Anim(b).GetBool("talk_01"));
        Anim(b).Play("talk_01");
        Host.Run(1.2f);
        Assert.True(Anim(b).GetBool("talk_02"));
        Assert.False(Anim(c).GetBool("talk_01"));
        Anim(b).Play("talk_02");
        Host.Step();
        Assert.Equal(DrunkWho, Said(b));
        Host.Run(1.2f);
        Assert.True(Anim(c).GetBool("talk_01"));
        Assert.False(Shows(b));
    }

    [Fact]
    public void GroupedNpcsTalkInTurnAndAClickInsideTheTriggerInterruptsTheCycleUntilThePlayerLeaves()
    {
        Enter("Zhucheng_Jiuguan");
        Eye();
        // The 6-unit trigger box centred on z -5 spans z -8 to -2; the player starts at z -20,
        // outside it.
        var group = Obj("Sailors", null, new Vector3(0, 0, -5));
        var zone = group.AddComponent<BoxCollider>();
        zone.size = Vector3.one * 6;
        zone.isTrigger = true;
        var a = Npc("A", new Vector3(-1, 0, 0), 2, ChatType.NoAnim_OneByOne_Cycle, group.transform);
        var b = Npc("B", new Vector3(1, 0, 0), 1, ChatType.NoAnim_OneByOne_Cycle, group.transform);
        group.AddComponent<Chat_Group>();
        var player = Hero();
        player.AddComponent<BoxCollider>();
        // A Rigidbody without gravity on the player lets the physics engine report trigger enter
        // and exit against the group's box without the player falling.
        player.AddComponent<Rigidbody>().useGravity = false;
        player.transform.position = new Vector3(0, 0, -20);
        Host.Step();
        Host.Step();
        // Two steps in, A holds the turn and shows sentence 1. It moves to sentence 2 after 1.2 s,
        // and 1.1 s later B has the turn.
        Assert.True(Shows(a) && !Shows(b));
        Assert.Equal(Hic, Said(a));
        Host.Run(1.2f);
        Assert.Equal(Who, Said(a));
        Host.Run(1.1f);
        Assert.True(Shows(b) && !Shows(a));

        a.SendMessage("RayIn");
        Assert.False(Up(a, "Tishitubiao"));   // the prompt shows only while the player is inside
        // Moving the player to the group's centre puts it inside the box, and the next step brings
        // A's icon up.
        player.transform.position = group.transform.position;
        Host.Step();
        Assert.True(Up(a, "Tishitubiao"));
        // A click inside the box silences B's canvas and voice and restarts A at sentence 1. After
        // 3 s nothing shows, because no turn is passed on while the player stays.
        a.SendMessage("RayClick");
        Assert.False(Shows(b) || b.GetComponent<AudioSource>().isPlaying);
        Assert.True(Shows(a));
        Assert.Equal(Hic, Said(a));
        Host.Run(3f);
        Assert.False(Shows(a) || Shows(b));   // no turn is handed on while the player stays

        // Leaving the box resumes the cycle from A's sentence 1 within two steps.
        player.transform.position = new Vector3(0, 0, -20);
        Host.Step();
        Host.Step();
        Assert.True(Shows(a));
        Assert.Equal(Hic, Said(a));
    }

    [Fact]
    public void TheTriggerLoopsItsSectionWhileThePlayerIsInsideAndStopsOnExit()
    {
        Enter("Zhucheng_Jiuguan");
        // The same two clips are also registered under their bare names, Jiuguan_2_1 and
        // Jiuguan_2_2.
        foreach (var n in new[] { "Jiuguan_2_1", "Jiuguan_2_2" }) Host.RegisterAsset(n, Resources.Load<AudioClip>("Audios/Talking/" + n));
        var elder = Obj("Elder", null, new Vector3(0, 0, 10));
        elder.AddComponent<Animator>();
        // The talkanis list holds only talk_01, the bool the test later expects set on the elder.
        elder.AddComponent<RandomAnimation>().talkanis = new[] { "talk_01" };
        var zone = Obj("baihuzi", elder.transform);
        var box = zone.AddComponent<BoxCollider>();
        // A 4-unit trigger box around the elder at z 10. The player enters by being moved to the
        // elder's position and leaves by going back to the origin.
        box.size = Vector3.one * 4;
        box.isTrigger = true;
        var ui = zone.AddComponent<TalkUI>();
        ui.sectionID = 2;
        ui.sentenceContent = Obj("Text").AddComponent<Text>();
        var trigger = zone.AddComponent<TalkingTrigger>();
        trigger.talkitemobj = Obj("TalkItem");
        trigger.tishiobj = Obj("Hint");
        trigger.jiantou = Obj("Arrow");
        trigger.jiantou.SetActive(false);
        trigger.TiShi = true;
        var player = Hero();
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>().useGravity = false;
        Host.Step();
        // Entering shows TalkItem and the arrow, hides Hint, raises talk_01 and shows sentence 1
        // with Jiuguan_2_1. The lines then alternate: sentence 2 by 2.1 s, sentence 1 again by 4.1
        // s.
        player.transform.position = elder.transform.position;
        Host.Step();
        Assert.True(trigger.talkitemobj.activeSelf);
        Assert.False(trigger.tishiobj.activeSelf);
        Assert.True(trigger.jiantou.activeSelf);
        Assert.True(elder.GetComponent<Animator>().GetBool("talk_01"));
        Assert.Equal(DrunkHic, ui.sentenceContent.text);
        Assert.Equal("Jiuguan_2_1", ui.talkSource.clip.name);
        Host.Run(2.1f);
        Assert.Equal(DrunkWho, ui.sentenceContent.text);
        Host.Run(2f);
        Assert.Equal(DrunkHic, ui.sentenceContent.text);
        // On exit TalkItem hides, Hint returns and the talk source stops.
        player.transform.position = Vector3.zero;
        Host.Step();
        Assert.False(trigger.talkitemobj.activeSelf);
        Assert.True(trigger.tishiobj.activeSelf);
        Assert.False(ui.talkSource.isPlaying);
    }

    /// <summary>The sunken ship: skeletons with kulouTalked on their prompts, the controller with its subtitle talker, the exit.</summary>
    static haidichenchuanController Wreck(Transform point)
    {
        // The subtitle talker sits on the controller's TiShi child and aims its text at the given
        // camera point.
        var control = Obj("Controller").AddComponent<haidichenchuanController>();
        var sub = Obj("TiShi", control.transform).AddComponent<Talking_haidichenchuan>();
        sub.iniText = Obj("Subtitle").AddComponent<Text>();
        sub.CameraPoint = point;
        // The two skeletons are click-driven Chat_NPCs on sections 2 and 3, two units apart at z
        // 3; kulouTalked goes on each one's TiShi 1 prompt.
        control.Kulou_01 = Npc("Kulou_01", new Vector3(-1, 0, 3), 2, ChatType.NoAnim_OneByOne_Click).gameObject;
        control.Kulou_02 = Npc("Kulou_02", new Vector3(1, 0, 3), 3, ChatType.NoAnim_OneByOne_Click).gameObject;
        foreach (var k in new[] { control.Kulou_01, control.Kulou_02 }) k.transform.Find("TiShi 1").gameObject.AddComponent<kulouTalked>();
        control.monster = Obj("Monster");
        control.Hero_JK = Obj("Hero_JK");
        // The exit trigger at z 50 is where the test later moves the boss to end the scene.
        var exit = Obj("Exit", null, new Vector3(0, 0, 50));
        exit.AddComponent<BoxCollider>().isTrigger = true;
        exit.AddComponent<haidichenchuaTrigger>();
        return control;
    }

    [Fact]
    public void TheSunkenShipShowsSubtitlesThenTwoSkeletonsTalkedBringTheMonsterAndTheBossEndsTheScene()
    {
        Enter("KLH_VR_haidichenchuan");
        // The camera point is 2 units in front of the eye; both subtitle texts are expected to
        // move to its world position.
        var point = Obj("CameraPoint", Eye(), new Vector3(0, 0, 2)).transform;
        var control = Wreck(point);
        var sub = control.GetComponentInChildren<Talking_haidichenchuan>();
        // Talker puts Talking_ZiMu on a TiShi child, so zimuBody is the animated parent that
        // receives the animation-event messages.
        var zimuBody = Talker<Talking_ZiMu>("ZiMu", 1).transform.parent;
        var zimu = zimuBody.GetComponentInChildren<Talking_ZiMu>();
        zimu.iniText = Obj("ZiMuText").AddComponent<Text>();
        zimu.CameraPoint = point;
        Host.Step();
        // The controller receives ReloadTextAndSound as an AnimationEvent with intParameter 1 and
        // floatParameter 2, and ZiMu receives a plain int 1. Both must show the same first line at
        // the camera point and start haidichenchuan_1_1.
        control.SendMessage("ReloadTextAndSound", new AnimationEvent { intParameter = 1, floatParameter = 2f });
        zimuBody.SendMessage("ReloadTextAndSound", 1);
        foreach (var text in new[] { sub.iniText, zimu.iniText })
        {
            Assert.Equal("这就是传说中的沉船？", text.text);
            Assert.Equal(point.position, text.transform.position);
        }
        Assert.Equal("haidichenchuan_1_1", Effect.clip.name);
        Host.Run(1f);
        // ReloadText shows the next line at near-full alpha; the controller's form takes a float,
        // 3, and ZiMu's takes none. After 4 more seconds both texts have faded below 0.1 alpha.
        control.SendMessage("ReloadText", 3f);
        zimuBody.SendMessage("ReloadText");
        foreach (var text in new[] { sub.iniText, zimu.iniText })
        {
            Assert.InRange(text.canvasRenderer.GetAlpha(), 0.9f, 1f);
            Assert.Equal("宝藏一定就在船舱里。", text.text);
        }
        Host.Run(4f);
        foreach (var text in new[] { sub.iniText, zimu.iniText }) Assert.InRange(text.canvasRenderer.GetAlpha(), 0f, 0.1f);

        // One skeleton is not enough: 2 s after the first click the monster is still off. The
        // second click shows section 3's line, and the monster appears within 1.1 s.
        control.Kulou_01.SendMessage("RayClick");
        Host.Run(2f);
        Assert.False(control.monster.activeSelf);
        control.Kulou_02.SendMessage("RayClick");
        Assert.Equal("幽灵船长会醒来的……", Said(control.Kulou_02.transform));
        Host.Run(1.1f);
        Assert.True(control.monster.activeSelf);
        // The boss gets a collider and a Rigidbody without gravity. Moving it from z 40 into the
        // exit trigger at z 50 must load FPS_movie within 2.5 s.
        var boss = Obj("Youling_Boss", null, new Vector3(0, 0, 40));
        boss.AddComponent<BoxCollider>();
        boss.AddComponent<Rigidbody>().useGravity = false;
        Host.Step();
        boss.transform.position = new Vector3(0, 0, 50);
        Host.Run(2.5f);
        Assert.Equal("FPS_movie", Application.loadedLevelName);
    }

    [Fact]
    public void LinesComeBySceneAndSectionFromTheLanguagesTableAndHintsAndTalkingUIShowThem()
    {
        Enter("gangkou_01", Language.English);
        var talk = TalkingManager.GetInstance();
        // Both lookups that find no lines return null, not an empty list; section 2 of scene 10
        // gives sentences 1 and 2, and GetNameAndWordString(true) puts the speaker and a newline
        // in front.
        Assert.Null(talk.GetSectionIdData(1));
        Assert.Null(talk.GetSectionIdData(9, 10));
        var lines = talk.GetSectionIdData(2, 10);
        Assert.Equal(new[] { 1, 2 }, lines.ConvertAll(l => l.sentenceId).ToArray());
        Assert.Equal("Drunkard\nWho dares to spoil my drink?", lines[1].GetNameAndWordString(true));
        // A lookup that finds no common string yields an empty string rather than null, unlike
        // GetSectionIdData.
        Assert.Equal("Walk to the ship to set sail", talk.GetCommonString(1001));
        Assert.Equal("Want news? Buy a drink first.", talk.GetCommonString(1, 1, 10));
        Assert.Equal("", talk.GetCommonString(3, 2, 10));

        var hint = Obj("Hint");
        Canvas(hint.transform);
        // With ByCommonString, the panel fills its text on its first step, here with common string
        // 1001.
        hint.AddComponent<ShowWordPanel>().Type = GetStringType.ByCommonString;
        Eye();
        Host.Step();
        Assert.Equal("Walk to the ship to set sail", Said(hint.transform));

        var content = Obj("Content").AddComponent<Text>();
        var talkUI = Obj("TalkingUI").AddComponent<TalkingUI>();
        talkUI.shownContent = content;
        talkUI.shownName = Obj("Name").AddComponent<Text>();
        talkUI.talkingContent = new[] { "one", "two" };
        Host.Step();
        // Streaming prefixes each entry with the speaker and a full-width colon. The first entry
        // is at alpha 1 by 0.8 s and faded to 0 by 3.3 s; the second is up by 4.2 s. Streaming is
        // still on at 7.1 s and over by 7.3 s, with the text cleared.
        talkUI.ShowStreamingSpeaking(10);
        Host.Run(0.8f);
        Assert.Equal("Innkeeper：one", content.text);
        Assert.Equal(1f, content.canvasRenderer.GetAlpha());
        Host.Run(2.5f);
        Assert.Equal(0f, content.canvasRenderer.GetAlpha());
        Host.Run(0.9f);
        Assert.Equal("Innkeeper：two", content.text);
        Host.Run(2.9f);
        Assert.True(talkUI.startShownStreaming);
        Host.Run(0.2f);
        Assert.False(talkUI.startShownStreaming);
        Assert.Equal("", content.text);

        GameSceneManager.GetInstance().GoToSceneByName("Zhucheng_Jiuguan");
        Host.Run(2.5f);
        var wall = Obj("Wall");
        Canvas(wall.transform);
        var panel = wall.AddComponent<ShowWordPanel>();
        // ByCurrentScene reads the section from the scene now loaded; in the tavern, section 2
        // shows the second sentence of that section.
        panel.Type = GetStringType.ByCurrentScene;
        panel.SectionId = 2;
        Eye();
        Host.Step();
        Assert.Equal("Who dares to spoil my drink?", Said(wall.transform));
        // ShowPanel(true) shows the canvas and plays Jiuguan_2_2 on the effect source;
        // ShowPanel(false) hides the canvas and stops that sound.
        panel.ShowPanel(true);
        Assert.True(Shows(wall.transform));
        Assert.Equal("Jiuguan_2_2", Effect.clip.name);
        Assert.True(Effect.isPlaying);
        panel.ShowPanel(false);
        Assert.False(Shows(wall.transform));
        Assert.False(Effect.isPlaying);

        var bare = Obj("Bare");   // a section with no lines: the panel still starts and shows, silent
        Canvas(bare.transform);
        var empty = bare.AddComponent<ShowWordPanel>();
        empty.Type = GetStringType.ByCurrentScene;
        empty.SectionId = 9;
        // The step that starts a panel whose section has no lines must log nothing containing
        // Exception.
        Assert.DoesNotContain("Exception", Logged(Host.Step));
        empty.ShowPanel(true);
        Assert.True(Shows(bare.transform));
        Assert.False(Effect.isPlaying);
    }
}
