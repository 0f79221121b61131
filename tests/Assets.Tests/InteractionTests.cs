/*
 * Tests gaze, teleport arcs, ship equipment and scripted triggers, each building only the objects
 * its scripts use on top of GameTest's fresh engine. Scripts with inspector fields are added
 * through Add, which keeps the object inactive while the fields are set so they are in place when
 * the script wakes. Gaze tests point an Eye camera with LookAt or Turn and advance time so cursors
 * and progress rings fill. Scene changes are read from Application.loadedLevelName after the 2.5 s
 * the tests allow. Arc and EquipmentRoom set the player, marker, ship and eye fields, so tests
 * reading those fields call one of them first.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Gaze, teleport, captain-room equipment and scene triggers; each test builds the scene objects its job needs.</summary>
public class InteractionTests : GameTest
{
    static GameObject Obj(string name, Vector3 pos = default(Vector3), Transform parent = null)
    {
        var go = new GameObject(name);
        // The parent is set with worldPositionStays false, and the position is then set in world
        // space, so pos is a world point even under a parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = pos;
        return go;
    }

    /// <summary>
    /// Tag and layer pick what a test's masked rays see. Boxes on layer 0, such as Wall or Glass,
    /// are placed across rays masked to layer 5 or 8, and the tests expect gaze to pass them.
    /// </summary>
    static GameObject Box(string name, Vector3 pos, Vector3 size, string tag = "Untagged", int layer = 0, Transform parent = null, bool trigger = false)
    {
        var go = Obj(name, pos, parent);
        go.tag = tag;
        go.layer = layer;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>Adds a script with its inspector fields set before it wakes.</summary>
    static T Add<T>(GameObject go, Action<T> set) where T : Component
    {
        // Awake and OnEnable run only when the object is reactivated, after set has filled the
        // fields.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    static Transform Eye(Vector3 pos)
    {
        var eye = Obj("Eye", pos);
        // Camera.main looks for the MainCamera tag, so this is the camera the scripts find.
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        return eye.transform;
    }

    /// <summary>
    /// The step after turning lets the gaze scripts see the new view in the same frame.
    /// </summary>
    static void Turn(Transform eye, float yaw) { eye.Rotate(0, yaw, 0); Host.Step(); }

    static void Hold(KeyCode key, bool held) { Host.SetKey(key, held); Host.Step(); }

    // ---- gaze and teleport ----

    [Fact]
    public void GazeShowsTheGatePanelAndItsKeyGoesOnWithinReachPastOffMaskObjects()
    {
        Boot();   // the captain room: GameState 2, so the gate's reach is 40
        var eye = Eye(Vector3.zero);
        // The ray sees only layer 8, so the layer-0 wall at z 5 between the eye and the gate does
        // not stop it.
        eye.gameObject.AddComponent<RayAttack>().rayMask = 1 << 8;
        Box("Wall", new Vector3(0, 0, 5), Vector3.one);
        // The gate starts at 50 m, beyond its reach, so the panel stays off and E does nothing.
        var gate = Box("Gate", new Vector3(0, 0, 50), Vector3.one, layer: 8);
        var panel = Obj("TiShiPanel", gate.transform.position, gate.transform);
        Add<GuoGuanTiShi>(gate, g => g.KeyCode = KeyCode.E);
        Host.Step();
        Assert.False(panel.activeSelf);
        Press(KeyCode.E);
        Host.Run(2.5f);
        Assert.Equal("CaptianRoom_01", Application.loadedLevelName);
        Turn(eye, 90);
        // The gate is moved to 30 m, inside reach, while the eye looks away, and the panel shows
        // once gaze returns.
        gate.transform.position = new Vector3(0, 0, 30);
        Turn(eye, -90);
        Assert.True(panel.activeSelf);
        Turn(eye, 90);
        Assert.False(panel.activeSelf);
        Turn(eye, -90);
        // Joystick button 0 is not the gate's key, so only E then loads gangkou_01.
        Press(KeyCode.Joystick1Button0);
        Host.Run(2.5f);
        Assert.Equal("CaptianRoom_01", Application.loadedLevelName);
        Press(KeyCode.E);
        Host.Run(2.5f);
        Assert.Equal("gangkou_01", Application.loadedLevelName);
    }

    /// <summary>
    /// The shelf carries the Animator and PageController; the book under it sets bookopen on a
    /// click and bookdown on the next.
    /// </summary>
    [Fact]
    public void TheBookOpensAndClosesOnClicksAndKeepsItsHighlightWhileOpen()
    {
        var eye = Eye(Vector3.zero);
        eye.gameObject.AddComponent<RayAttack>().rayMask = ~0;
        var shelf = Obj("Shelf");
        var animator = shelf.AddComponent<Animator>();
        shelf.AddComponent<PageController>();
        var book = Box("Book", new Vector3(0, 0, 3), Vector3.one, parent: shelf.transform);
        var glow = Obj("Glow", Vector3.zero, book.transform);
        Add<BookControll>(book, b => b.SelecteEffects = glow);
        Host.Step();
        // Gazing at the book turns its highlight on.
        Assert.True(glow.activeSelf);
        Press(KeyCode.Joystick1Button0);
        Assert.True(animator.GetBool("bookopen"));
        // While the book is open, looking away keeps the highlight.
        Turn(eye, 90);
        Assert.True(glow.activeSelf);
        Turn(eye, -90);
        // With the GearVR flag set, the Fire1 button counts as the click that closes the book.
        JoystickManager.isGearVR = true;
        Host.SetButton("Fire1", true);
        Host.Step();
        Host.SetButton("Fire1", false);
        Assert.True(animator.GetBool("bookdown"));
        Host.Step();
        // Once closed, looking away turns the highlight off.
        Turn(eye, 90);
        Assert.False(glow.activeSelf);
    }

    /// <summary>
    /// The point is on layer 5 with the UI_Point tag, behind layer-0 glass. With progress speed 1,
    /// the event fires between 0.9 s and 1.2 s of unbroken gaze, and only once even after 2 s more.
    /// </summary>
    [Fact]
    public void GazeOnAPointFillsItsRoundProgressAndFiresItsEventOnce()
    {
        var eye = Eye(Vector3.zero);
        var ring = Obj("Ring");
        Add<CameraRayTest>(eye.gameObject, c => { c.RoundProgress_Image = ring; c.rayMask = 1 << 5; });
        var progress = Obj("Progress").AddComponent<RoundProgress>();
        progress.speed = 1f;
        Box("Glass", new Vector3(0, 0, 2), Vector3.one);
        var point = Box("Point", new Vector3(0, 0, 5), Vector3.one, "UI_Point", 5);
        int fired = 0;
        Add<EyeTrigger>(point, t => { t.RoundProgress = progress; t.ActionEvent.AddListener(() => fired++); });
        Host.Run(0.6f);
        // After 0.6 s the ring cursor sits on the point being gazed at.
        Assert.Equal(point.transform.position, ring.transform.position);
        Turn(eye, 90);
        // Looking away resets the progress to zero.
        Assert.Equal(0f, progress.curnum);
        // The eye is turned back without a step, so the refill starts from zero within the
        // following run.
        eye.Rotate(0, -90, 0);
        Host.Run(0.9f);
        Assert.Equal(0, fired);
        Host.Run(0.3f);
        Assert.Equal(1, fired);
        Host.Run(2f);
        Assert.Equal(1, fired);
    }

    /// <summary>
    /// Two points side by side, at x 0 and x 1. Gaze moved straight from one to the other resets
    /// the first and fills only the second within 1.1 s.
    /// </summary>
    [Fact]
    public void GazeMovingStraightOntoANeighbouringPointMovesTheProgressThere()
    {
        var eye = Eye(Vector3.zero);
        Add<CameraRayTest>(eye.gameObject, c => { c.RoundProgress_Image = Obj("Ring"); c.rayMask = 1 << 5; });
        var fired = new int[2];
        var progress = new RoundProgress[2];
        for (int i = 0; i < 2; i++)
        {
            // A copy of i for each lambda, so every listener counts into its own slot.
            int n = i;
            progress[n] = Obj("Progress").AddComponent<RoundProgress>();
            progress[n].speed = 1f;
            Add<EyeTrigger>(Box("Point", new Vector3(n, 0, 5), Vector3.one, "UI_Point", 5), t => { t.RoundProgress = progress[n]; t.ActionEvent.AddListener(() => fired[n]++); });
        }
        Host.Run(0.6f);
        eye.LookAt(new Vector3(1, 0, 5));
        Host.Step();
        Assert.Equal(0f, progress[0].curnum);
        Host.Run(1.1f);
        Assert.Equal(new[] { 0, 1 }, fired);
    }

    /// <summary>The player with a head pitched 30 degrees down over ground, carrying the teleport arc.</summary>
    GameObject player, marker;
    /// <summary>
    /// Set by EquipmentRoom, along with eye.
    /// </summary>
    PlayerBattle_ship ship;
    Transform eye;

    /// <summary>
    /// Boots, lays ground whose top is at y 0, and puts a head 1.5 m up pitched 30° down, carrying
    /// the line and the teleport script.
    /// </summary>
    LineRenderer Arc()
    {
        Boot();
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40), "ground");
        marker = Obj("ArrivePoint");
        player = Obj("Player");
        var head = Obj("Head", new Vector3(0, 1.5f, 0), player.transform);
        head.transform.localEulerAngles = new Vector3(30, 0, 0);
        var line = head.AddComponent<LineRenderer>();
        Add<LineRendererTest>(head, l => { l.startPos = head.transform; l.mask = ~0; });
        return line;
    }

    /// <summary>
    /// Holding LeftControl draws a green arc of 30 points and shows the marker 1 m above the
    /// ground. Releasing hides both and puts the player at y 1, more than 1 m ahead.
    /// </summary>
    [Fact]
    public void HoldingTheTeleportKeyDrawsTheArcAndReleasingLandsOnTheGround()
    {
        var line = Arc();
        Hold(KeyCode.LeftControl, true);
        Assert.True(line.enabled && marker.activeSelf);
        Assert.Equal(Color.green.g, line.startColor.g);
        Assert.Equal(30, line.positionCount);
        Assert.Equal(1f, marker.transform.position.y, 3);
        Hold(KeyCode.LeftControl, false);
        Assert.False(line.enabled || marker.activeSelf);
        Assert.Equal(1f, player.transform.position.y, 3);
        Assert.True(player.transform.position.z > 1f);
    }

    /// <summary>
    /// A 4 m wall at z 1 catches the arc: the line turns red, the marker stays hidden, and release
    /// leaves the player at the origin.
    /// </summary>
    [Fact]
    public void TheArcDoesNotTeleportOntoAWallOrWhileTheMenuIsOpen()
    {
        var line = Arc();
        Box("Wall", new Vector3(0, 0, 1), new Vector3(4, 4, 0.2f));
        Hold(KeyCode.LeftControl, true);
        Assert.True(line.enabled && !marker.activeSelf);
        Assert.Equal(Color.red.r, line.startColor.r);
        Hold(KeyCode.LeftControl, false);
        Assert.Equal(Vector3.zero, player.transform.position);
        // With the menu open, the key draws no arc at all.
        MenuController.instance._currentGameMode = GameMode.Menu;
        Hold(KeyCode.LeftControl, true);
        Assert.False(line.enabled);
    }

    /// <summary>
    /// The head is 5 m up with a ray point at (0, 4.5, 0.5). Looking at z 20 the line is red and
    /// release does not move the player. Looking at z 10 the curve runs from the ray point to the
    /// hit at (0, 0, 10), and release puts the player at (0, 0.1, 10).
    /// </summary>
    [Fact]
    public void PlayerMoveCurvesToNearGroundAndMovesOnReleaseButNotToFarGround()
    {
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60), "ground");
        var marker = Obj("ArrivePoint");
        var player = Obj("Player");
        var head = Obj("Head", new Vector3(0, 5, 0), player.transform);
        var rayPoint = Obj("RayPoint", new Vector3(0, 4.5f, 0.5f), head.transform);
        var bezier = head.AddComponent<BezierCurve>();
        var line = head.AddComponent<LineRenderer>();
        Add<PlayerMove>(head, m => m.mask = ~0);
        head.transform.LookAt(new Vector3(0, 0, 20));
        Hold(KeyCode.Space, true);
        Assert.True(line.enabled && line.startColor == Color.red);
        Hold(KeyCode.Space, false);
        Assert.Equal(Vector3.zero, player.transform.position);
        head.transform.LookAt(new Vector3(0, 0, 10));
        Hold(KeyCode.Space, true);
        Assert.True(line.startColor == Color.green && marker.activeSelf);
        Assert.Equal(rayPoint.transform.position, bezier.points[0].position);
        Assert.True(Vector3.Distance(new Vector3(0, 0, 10), bezier.points[1].position) < 0.01f);
        Hold(KeyCode.Space, false);
        Assert.True(Vector3.Distance(new Vector3(0, 0.1f, 10), player.transform.position) < 0.01f);
        Assert.False(line.enabled || marker.activeSelf);
    }

    /// <summary>
    /// The hand is at the origin facing +z. The target at z 70 is out of range. The others sit off
    /// the +z axis at about 21.8° for x 4, 8.5° for x 1.5 and 14.0° for x 2.5, and only the 8.5°
    /// one is enlarged to 1.2. Release restores it to 1.
    /// </summary>
    [Fact]
    public void PickUpTakesTheFocusTargetNearestTheViewWithinRangeAndAngle()
    {
        Obj("Hand").AddComponent<JingYuPickUp>();
        var targets = new[] { new Vector3(0, 0, 70), new Vector3(4, 0, 10), new Vector3(1.5f, 0, 10), new Vector3(2.5f, 0, 10) }.Select(p =>
        {
            var t = Obj("Target", p);
            t.tag = "FocuseObjects";
            return t.AddComponent<RayFocus>().transform;
        }).ToArray();
        Hold(KeyCode.JoystickButton0, true);
        Assert.Equal(new[] { 1f, 1f, 1.2f, 1f }, targets.Select(t => t.localScale.x));
        Hold(KeyCode.JoystickButton0, false);
        Assert.Equal(1f, targets[2].localScale.x);
    }

    /// <summary>The player's ship: a body tagged Player that sets off the triggers it moves into.</summary>
    static GameObject Boat(Vector3 pos, string tag = "Player")
    {
        var boat = Box("Boat", pos, Vector3.one, tag);
        // Gravity is off so the boat stays where placed; its Rigidbody is what lets the triggers
        // see it move in.
        boat.AddComponent<Rigidbody>().useGravity = false;
        return boat;
    }

    /// <summary>
    /// An untagged boat entering the gate moves nobody. After stepping out, the boat is tagged
    /// Player and enters again as a new contact, and the player jumps to the destination.
    /// </summary>
    [Fact]
    public void EnteringTheTribeGateMovesThePlayerToItsPoint()
    {
        var player = Obj("Player", new Vector3(0, 0, -5));
        var destination = Obj("Destination", new Vector3(100, 0, 100));
        Add<BuLuoLingDi_PositionChange>(Box("Gate", Vector3.zero, Vector3.one * 2, trigger: true), g => { g.Player = player.transform; g.PosTran = destination.transform; });
        var boat = Boat(Vector3.zero, "Untagged");
        Host.Step();
        Assert.Equal(new Vector3(0, 0, -5), player.transform.position);
        boat.transform.position = new Vector3(0, 0, -5);
        Host.Step();
        boat.tag = "Player";
        boat.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal(destination.transform.position, player.transform.position);
    }

    // ---- captain-room equipment ----

    /// <summary>A panel of items: gaze buttons tagged UI whose RayFocus marker shows the fitted one.</summary>
    static GameObject Panel(string part, params int[] ids)
    {
        // Items are spaced 3 m apart at y 3 starting at x -3, each named by its id so In can find
        // it.
        var panel = Obj("ChangeEquipment_" + part, new Vector3(0, 0, 10));
        panel.AddComponent<Animator>();
        for (int i = 0; i < ids.Length; i++)
        {
            var item = Box(ids[i].ToString(), new Vector3(3 * i - 3, 3, 10), Vector3.one, "UI", 5, panel.transform);
            Obj("BG", Vector3.zero, item.transform).AddComponent<MeshRenderer>();
            var focus = item.AddComponent<RayFocus>();
            focus.equitid = ids[i];
            focus.equitthis = Obj("this", Vector3.zero, item.transform);
            var button = item.AddComponent<ButtonItem>();
            button.id = ids[i];
            button.focustex_bg = new Texture[2];
        }
        return panel;
    }

    /// <summary>Boots, grants the owned items and goes into the change-equipment scene, built with the ship, the UIManager with its panels and entry points, the gaze camera and cursor.</summary>
    UIManager EquipmentRoom(params int[] owned)
    {
        Boot();
        // A PlayerPrefs key of the id plus have set to 1 marks the item as owned.
        foreach (var id in owned) PlayerPrefs.SetInt(id + "have", 1);
        GameSceneManager.GetInstance().GoToSceneByName("Dubochuan_huanzhuang");
        Host.Run(2.5f);
        foreach (var model in new[] { "CT_01_show", "CT_02_show" })
            Player.Child(Host.NewPrefab("Ship/Prefabs/" + model), "chuanduo").AddComponent<Animator>();
        var hull = Player.Child(new GameObject("Ship_ChangeEquit"), "Ship_1_Player");
        // The hull's child paths are built before PlayerBattle_ship is added.
        foreach (var part in new[] { "Taril_position", "Ship_CT", "Ship_CF", "Ship_CXP", "Ship_CSP", "Ship_HYT/Props_huoyaotong_range" }) Player.Child(hull, "Ship_1_box/" + part);
        foreach (var part in new[] { "Ship_Range_R", "Ship_Range_L", "Props_Thearrowattack_CXP_L", "Props_Thearrowattack_CXP_R" }) Player.Child(hull, "attack FM_CX/" + part);
        Player.Child(hull, "attack FM_CSP/Ship_Range_S");
        Player.Child(hull, "PJP_range");
        hull.AddComponent<BoxCollider>();
        ship = Add<PlayerBattle_ship>(hull, s => { s.playertype = PlayerType.Player; s.Smokes = new[] { Obj("Smoke").transform, Obj("Smoke").transform, Obj("Smoke").transform }; });
        // Parts pair with point numbers in order: CSP 2, CXP 3, CT 4, CF 5, LD 6, PJP 8. Every
        // point starts inactive, 3 m apart at z 5.
        var parts = new[] { "CSP", "CXP", "CT", "CF", "LD", "PJP" };
        var points = parts.Select((p, i) =>
        {
            var point = Box("Point_CE_" + new[] { 2, 3, 4, 5, 6, 8 }[i], new Vector3(3 * i - 8, 0, 5), Vector3.one, "UI_Point", 5);
            point.AddComponent<ButtonItem>().methodname = "OpenCE_" + p;
            point.SetActive(false);
            return point;
        }).ToArray();
        var badges = parts.Select(p => { var b = Obj("new_" + p); b.SetActive(false); return b; }).ToArray();
        var ui = Add<UIManager>(new GameObject("UIManager"), m =>
        {
            m.ChangeEquipment_points = points;
            m.ChangeEquipment_CSP = Panel("CSP", 2001);
            m.ChangeEquipment_CXP = Panel("CXP", 3001, 3002);
            m.ChangeEquipment_CT = Panel("CT", 4000, 4001, 4002);
            m.ChangeEquipment_CF = Panel("CF", 5001, 5002);
            m.ChangeEquipment_LD = Panel("LD", 7001);
            m.ChangeEquipment_PJP = Panel("PJP", 9001);
            m.pointstate_CSP = badges[0]; m.pointstate_CXP = badges[1]; m.pointstate_CT = badges[2];
            m.pointstate_CF = badges[3]; m.pointstate_LD = badges[4]; m.pointstate_PJP = badges[5];
        });
        eye = Gaze();
        return ui;
    }

    /// <summary>The gaze camera with its ray and the cursor that fills in one second.</summary>
    static Transform Gaze()
    {
        var eye = Eye(Vector3.zero);
        // The eye starts looking backwards, away from everything built at +z.
        eye.LookAt(Vector3.back);
        var image = Obj("CursorImage");
        image.AddComponent<Image>();
        Add<Cursor>(Obj("Cursor"), c => { c.cursorobj = image; c.speed = 1f; });
        Add<CarmeraRay>(eye.gameObject, r => { r.cursorobj = image; r.rayMask = 1 << 5; });
        Host.Step();
        return eye;
    }

    static void Look(Transform eye, Vector3 at, float seconds)
    {
        eye.LookAt(at);
        Host.Run(seconds);
    }

    static Transform In(GameObject panel, int id) { return panel.transform.Find(id.ToString()); }
    /// <summary>
    /// A fitted item shows its RayFocus marker; a clickable one has its collider on.
    /// </summary>
    static bool Fitted(GameObject panel, int id) { return In(panel, id).GetComponent<RayFocus>().equitthis.activeSelf; }
    static bool Clickable(GameObject panel, int id) { return In(panel, id).GetComponent<BoxCollider>().enabled; }

    /// <summary>
    /// Only 5002 is owned, and CF's entry point is index 3. Gazing at it for 1.2 s opens the panel
    /// and hides the point, with 5001 fitted and locked. Gazing at 5002 for 1.2 s saves it to
    /// Player_CF, fits it to the ship and moves the marker. Looking away for 3 s closes the panel
    /// and brings the point back.
    /// </summary>
    [Fact]
    public void GazingAtAnEntryPointOpensItsPanelAndAtAnItemFitsItToTheShip()
    {
        var ui = EquipmentRoom(5002);
        var cf = ui.ChangeEquipment_CF;
        var point = ui.ChangeEquipment_points[3];
        Look(eye, point.transform.position, 1.2f);
        Assert.True(cf.activeSelf && cf.GetComponent<Animator>().GetBool("open") && !point.activeSelf);
        Assert.True(Fitted(cf, 5001) && !Clickable(cf, 5001) && !Fitted(cf, 5002) && Clickable(cf, 5002));
        Look(eye, In(cf, 5002).position, 1.2f);
        Assert.Equal(5002, PlayerPrefs.GetInt("Player_CF"));
        Assert.Equal(5002, ship.CFid);
        Assert.True(Fitted(cf, 5002) && !Fitted(cf, 5001));
        Assert.Equal(1, ui.currentEquipPoint);
        Look(eye, Vector3.back, 3f);
        Assert.False(cf.GetComponent<Animator>().GetBool("open"));
        Assert.True(point.activeSelf);
    }

    /// <summary>
    /// With only 4002 owned, the entry points for CXP, CT and CF show and the others stay hidden,
    /// and only CT gets the new badge. Opening CT shows 4001 fitted and locked, 4002 open to click,
    /// and 4000 fitted yet clickable; the badge and the point go away.
    /// </summary>
    [Fact]
    public void PanelsMarkOnlyOwnedItemsAndEntryPointsShowPartsWithNewerItems()
    {
        var ui = EquipmentRoom(4002);
        Assert.Equal(new[] { false, true, true, true, false, false }, ui.ChangeEquipment_points.Select(p => p.activeSelf));
        Assert.True(ui.pointstate_CT.activeSelf && !ui.pointstate_CF.activeSelf);
        ui.gameObject.SendMessage("OpenCE_CT");
        var ct = ui.ChangeEquipment_CT;
        Assert.True(Fitted(ct, 4001) && !Clickable(ct, 4001) && !Fitted(ct, 4002) && Clickable(ct, 4002));
        Assert.True(Fitted(ct, 4000) && Clickable(ct, 4000));
        Assert.False(ui.pointstate_CT.activeSelf || ui.ChangeEquipment_points[2].activeSelf);
    }

    /// <summary>
    /// Gaze on Start for 0.6 s, away for 0.1 s, then on Pass for 0.6 s, fires nothing. Moving
    /// straight from Pass back to Start fills only for the time on Start: 0.9 s at speed 1 gives a
    /// fill between 0.85 and 0.95. Start then fires, and the scene manager loads manhua_01.
    /// </summary>
    [Fact]
    public void TheCursorFiresOnlyAfterAnUnbrokenFillAndInTheCaptainRoomCallsTheSceneManager()
    {
        Boot();
        var eye = Gaze();
        Box("Glass", new Vector3(0, 0, 2), Vector3.one);
        var start = Box("Start", new Vector3(0, 0, 5), Vector3.one, "UI_Point", 5);
        start.AddComponent<ButtonItem>().methodname = "StartGameFunc";
        var pass = Box("Pass", new Vector3(1, 0, 5), Vector3.one, "UI_Point", 5);
        pass.AddComponent<ButtonItem>().methodname = "PassAll";
        Look(eye, start.transform.position, 0.6f);
        Look(eye, Vector3.back, 0.1f);
        Look(eye, pass.transform.position, 0.6f);
        Look(eye, start.transform.position, 0.9f);   // straight from the neighbouring button
        Assert.InRange(GameObject.Find("CursorImage").GetComponent<Image>().fillAmount, 0.85f, 0.95f);
        Host.Run(2.8f);
        Assert.Equal("manhua_01", Application.loadedLevelName);
    }

    [Fact]
    public void InTheOutfitSceneTheTriggerShowsItsHintAndFourChangesOpenThePortal()
    {
        var ui = EquipmentRoom();
        // Registers the hint prefab, whose clone is found by name once the boat enters.
        Host.NewPrefab("Prefabs/UI/huanzhuangtishi");
        Box("Outfit", new Vector3(20, 0, 10), Vector3.one * 2, trigger: true).AddComponent<TriggerUI>();
        var boat = Boat(new Vector3(20, 0, 0));
        var talk = new GameObject("TalkingUI");
        Add<TalkingUI>(talk, t => { t.shownContent = talk.AddComponent<Text>(); t.shownName = Obj("Name").AddComponent<Text>(); });
        var portal = Obj("Portal");
        portal.SetActive(false);
        Add<UpgradeLevelTalkingAndWarshipManager>(Obj("Upgrade"), u => u.Portal = portal);
        Host.Step();
        Assert.False(ui.isNpc);
        // Moving the boat into the outfit trigger sets isNpc and shows the hint.
        boat.transform.position = new Vector3(20, 0, 10);
        Host.Step();
        Assert.True(ui.isNpc && GameObject.Find("huanzhuangtishi(Clone)") != null);
        // Three changes leave the portal closed and CF's point showing. The fourth, CXP, opens the
        // portal and hides that point, and all four ids are saved.
        ui.gameObject.SendMessage("ChangeCF", 5002);
        ui.gameObject.SendMessage("ChangeCT", 4002);
        ui.gameObject.SendMessage("ChangeCSP", 2001);
        Host.Run(0.1f);
        Assert.True(!portal.activeSelf && ui.ChangeEquipment_points[3].activeSelf);
        ui.gameObject.SendMessage("ChangeCXP", 3002);
        Host.Run(0.1f);
        Assert.True(portal.activeSelf && !ui.ChangeEquipment_points[3].activeSelf);
        Assert.Equal(new[] { 5002, 4002, 2001, 3002 }, new[] { "CF", "CT", "CSP", "CXP" }.Select(p => PlayerPrefs.GetInt("Player_" + p)));
    }

    // ---- triggers and scripted scenes ----

    static GameObject Trigger(TriggerType type, Vector3 pos, GameObject boss = null)
    {
        // Each trigger is a 2 m box; boss is used only by the boss-spawning type.
        return Add<TriggerOBJ>(Box("Trigger", pos, Vector3.one * 2, trigger: true), t => { t.mytype = type; t.boss1 = boss; }).gameObject;
    }

    /// <summary>
    /// Triggers stand at z 10, 20 and 30 along the boat's path.
    /// </summary>
    [Fact]
    public void TriggersByTypeStepTheFlagSpawnTheBossAtThePlayerAndChangeTheScene()
    {
        Boot();
        var eye = Eye(new Vector3(0, 10, 0));
        var arrow = Obj("Arrow").AddComponent<TaskInstructions>();
        var notice = Obj("Notice", new Vector3(20, 0, 10));
        var flagTrigger = Obj("JingyuTrigger");
        var power = Obj("GetPowerEffect");
        Add<initQianshao>(Obj("Init"), q => { q.NoticeObject = notice; q.JingyuTrigger = flagTrigger; q.GetPowerEffect = power; });
        var flag = Trigger(TriggerType.Qizi, new Vector3(0, 0, 10));
        var boss = Obj("Boss");
        var haiguai = Obj("haiguai_01", Vector3.zero, boss.transform).AddComponent<Animator>();
        boss.SetActive(false);
        var spawn = Trigger(TriggerType.InsBoss01, new Vector3(0, 0, 20), boss);
        Trigger(TriggerType.ChangeScence, new Vector3(0, 0, 30));
        var boat = Boat(Vector3.zero);
        Host.Step();
        Assert.False(notice.activeSelf || flagTrigger.activeSelf);

        // At the flag, the notice, the JingyuTrigger and the power effect show at the eye, the
        // flag is hidden, and the arrow points at the notice.
        boat.transform.position = new Vector3(0, 0, 10);
        Host.Run(0.1f);
        Assert.True(notice.activeSelf && flagTrigger.activeSelf && power.activeSelf && !flag.activeSelf);
        Assert.Equal(eye.position, power.transform.position);
        Assert.True(Vector3.Angle(notice.transform.position - arrow.transform.position, arrow.transform.forward) < 0.1f);

        boat.transform.position = new Vector3(0, 0, 20);
        // With the boat turned to 30°, the boss spawns between 1.9 s and 2.1 s at the boat's
        // position facing 210°, the opposite heading. Its collider is already off at 1.9 s, and
        // control is taken away.
        boat.transform.eulerAngles = new Vector3(0, 30, 0);
        Host.Run(1.9f);
        Assert.False(boss.activeSelf || spawn.GetComponent<BoxCollider>().enabled);
        Host.Run(0.2f);
        Assert.True(boss.activeSelf && haiguai.GetBool("Play") && !StateManager.instance.isControl);
        Assert.Equal(boat.transform.position, boss.transform.position);
        Assert.Equal(210f, boss.transform.eulerAngles.y, 2);

        // The last trigger loads gangkou_01.
        boat.transform.position = new Vector3(0, 0, 30);
        Host.Run(2.5f);
        Assert.Equal("gangkou_01", Application.loadedLevelName);
    }

    /// <summary>
    /// With an EnemyManager present, the GetEquit trigger destroys itself, sets isshowboss, takes
    /// control away and fades out. zhangyu_01 is loaded within 2 s.
    /// </summary>
    [Fact]
    public void TheShowBossTriggerFadesOutAndLoadsTheBossSceneOnceNoEnemyIsLeft()
    {
        Boot();
        Obj("Fade").AddComponent<MeshRenderer>().gameObject.AddComponent<FadeInOut>();
        Obj("Enemys").AddComponent<EnemyManager>();
        var trigger = Trigger(TriggerType.GetEquit, new Vector3(0, 0, 10));
        var boat = Boat(Vector3.zero);
        Host.Step();
        boat.transform.position = new Vector3(0, 0, 10);
        Host.Run(0.1f);
        Assert.True(trigger == null && EnemyManager.instance.isshowboss && !StateManager.instance.isControl);
        Assert.Equal(FadeState.fadeout, FadeInOut.instance.fadestate);
        Host.Run(2f);
        Assert.Equal("zhangyu_01", Application.loadedLevelName);
    }

    [Fact]
    public void BoardingShowsTheHintWhileTheVoicePlays()
    {
        var ship = Obj("DengChuan");
        var hint = Obj("tishi", Vector3.zero, ship.transform);
        hint.SetActive(false);
        var voice = ship.AddComponent<AudioSource>();
        voice.playOnAwake = false;
        // A 5 s mono clip: 5 × 44100 samples at 44100 Hz.
        voice.clip = AudioClip.Create("dengchuan", 5 * 44100, 1, 44100, false);
        ship.AddComponent<DengChuanScript>();
        Host.Step();
        // playOnAwake is off, so the playing voice was started by the script. The hint is gone by
        // 3.1 s, before the clip ends.
        Assert.True(hint.activeSelf && voice.isPlaying);
        Host.Run(3.1f);
        Assert.False(hint.activeSelf);
    }

    /// <summary>
    /// The content text is transparent and empty at 1.9 s. By 2.5 s all three texts are set and the
    /// content is more than half visible while the time is still transparent. Time and location are
    /// above 0.9 by 5 s, and content and location have faded out by 10.5 s.
    /// </summary>
    [Fact]
    public void TheCaseTextFadesInPartByPartAndOutAgain()
    {
        Boot();
        Func<string, Text> text = name => Obj(name).AddComponent<Text>();
        var ui = Add<CaseUI>(Obj("Case"), c => { c.content = text("Content"); c.time = text("Time"); c.Location = text("Location"); });
        Func<Text, float> alpha = t => t.canvasRenderer.GetAlpha();
        Host.Run(1.9f);
        Assert.True(alpha(ui.content) < 0.01f && ui.content.text == "");
        Host.Run(0.6f);
        Assert.Equal(new[] { "Traitors robbed the royal treasure ship", "1715, midnight", "Port Royal" }, new[] { ui.content.text, ui.time.text, ui.Location.text });
        Assert.True(alpha(ui.content) > 0.5f && alpha(ui.time) < 0.01f);
        Host.Run(2.5f);
        Assert.True(alpha(ui.time) > 0.9f && alpha(ui.Location) > 0.9f);
        Host.Run(5.5f);
        Assert.True(alpha(ui.content) < 0.01f && alpha(ui.Location) < 0.01f);
    }

    /// <summary>Boots into the cutscene scene and builds it: the boss with its word panel, JK with its animation events, two skeletons and the gaze hint.</summary>
    Transform Cutscene()
    {
        Boot();
        // The scene change takes the 2.5 s run that follows.
        GameSceneManager.GetInstance().GoToSceneByName("FPS_movie");
        Host.Run(2.5f);
        Eye(Vector3.zero);
        var boss = Obj("Boss");
        boss.AddComponent<Animator>();
        var panel = Obj("TiShiPanel", Vector3.zero, boss.transform);
        Obj("TiShi_Canvas", Vector3.zero, panel.transform);
        panel.AddComponent<ShowWordPanel>();
        // FindGameObjectWithTag returns only active objects, so whether this object is shown is
        // what the tests read as the hint.
        Obj("Hint").tag = "FocuseObjects";
        var movie = new GameObject("Movie").transform;
        boss.transform.SetParent(movie);
        foreach (var name in new[] { "JK", "KuLouBing01", "KuLouBing02" }) Obj(name, Vector3.zero, movie).AddComponent<Animator>();
        movie.Find("JK").gameObject.AddComponent<FPSAnimFunc>();
        movie.gameObject.AddComponent<FPSActionManager>();
        return movie;
    }

    /// <summary>
    /// On the first frame the boss plays and its canvas shows, with the hint hidden. The hint shows
    /// at 5 s. JK and both skeletons play between 49.9 s and 50.1 s, when the hint and the canvas
    /// go. The next scene has loaded by 54.6 s.
    /// </summary>
    [Fact]
    public void TheCutsceneShowsTheHintAtFiveSecondsPlaysJKAtFiftyAndMovesOn()
    {
        var movie = Cutscene();
        Func<string, bool> played = path => movie.Find(path).GetComponent<Animator>().GetBool("Anim");
        Func<bool> hint = () => GameObject.FindGameObjectWithTag("FocuseObjects") != null;
        var canvas = movie.Find("Boss/TiShiPanel/TiShi_Canvas").gameObject;
        Host.Step();
        Assert.True(played("Boss") && canvas.activeSelf && !hint());
        Host.Run(5f);
        Assert.True(hint());
        Host.Run(44.9f);
        Assert.False(played("JK"));
        Host.Run(0.2f);
        Assert.True(played("JK") && played("KuLouBing01") && played("KuLouBing02") && !hint() && !canvas.activeSelf);
        Host.Run(4.5f);
        Assert.Equal("KLH_VR_FPS", Application.loadedLevelName);
    }

    [Fact]
    public void AnimationEventsShowTheHintEarlyAndEndTheCutsceneTwoSecondsLater()
    {
        var jk = Cutscene().Find("JK").gameObject;
        Host.Step();
        // The animation events can be sent directly: ShowTiShi shows the hint at once.
        jk.SendMessage("ShowTiShi");
        Assert.NotNull(GameObject.FindGameObjectWithTag("FocuseObjects"));
        jk.SendMessage("GoNextScene");
        // After GoNextScene the scene change has still not begun at 1.9 s, and the next scene has
        // loaded by 4.5 s.
        Host.Run(1.9f);
        Assert.False(GameSceneManager.GetInstance()._isChangingScene);
        Host.Run(2.6f);
        Assert.Equal("KLH_VR_FPS", Application.loadedLevelName);
    }
}
