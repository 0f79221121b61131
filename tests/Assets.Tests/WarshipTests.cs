/*
 * Builds the player's warship in several scenes through Enter and BuildShip, then drives keys,
 * axes and head yaw through the host. The tests check weapon choice, firing and cooldowns, damage
 * and buffs, smoke and death, the mission timer and the crew. They also check equipment that is
 * saved to PlayerPrefs and read back by a rebuilt ship. Equipment ids are stored in PlayerPrefs
 * before Enter so the built ship loads them. Hull gives shots a target, HitBy fires an enemy-style
 * shot onto the player's ship, and Shells counts a weapon's shells whether in flight or back in
 * the cache.
 */
using System.Linq;
using Assets.Scripts.Chat;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class WarshipTests : ShipScene
{
    static GameObject Hull(Vector3 at)
    {
        // An Enemy-tagged box 2 wide, 8 high and 12 long; the side shells fired in the weapon test
        // must reach it.
        var hull = new GameObject("Enemy_1") { tag = "Enemy" };
        hull.transform.position = at;
        hull.AddComponent<BoxCollider>().size = new Vector3(2, 8, 12);
        return hull;
    }

    /// <summary>A shot tagged as the cannonball the enemies fire, placed on the player's hull.</summary>
    GameObject HitBy(int attack, int equitid, BulletType type = BulletType.CXP_Left)
    {
        // The shot is built inactive so BulletBase starts with attack, equitid, type and ship
        // already set. Its ship field points at a hull 300 units away, and it starts 3 units above
        // the player's ship with 0.1 s to land.
        var shot = new GameObject("shot") { tag = "Bullet_CXP" };
        shot.SetActive(false);
        shot.AddComponent<Rigidbody>().useGravity = false;
        shot.AddComponent<BoxCollider>();
        var b = shot.AddComponent<BulletBase>();
        b.myattack = attack;
        b.equitid = equitid;
        b.mytype = type;
        b.ship = Hull(new Vector3(0, 0, 300)).transform;
        shot.transform.position = ship.transform.position + Vector3.up * 3;
        shot.SetActive(true);
        Host.Run(0.1f);
        return shot;
    }

    /// <summary>
    /// Adds the live shells whose names start with name to those waiting in the cache under that
    /// key.
    /// </summary>
    static int Shells(string name) { return Object.FindObjectsOfType<BulletBase>().Count(b => b.name.StartsWith(name)) + CacheManager.instance.Cache[name].Count; }

    [Fact]
    public void EachWeaponFiresOnItsKeysAndWaitsForItsCooldown()
    {
        // These ids are what the ship loads: 7001 for LD, 9001 for PJP and 2001 for CSP.
        PlayerPrefs.SetInt("Player_LD", 7001);
        PlayerPrefs.SetInt("Player_PJP", 9001);
        PlayerPrefs.SetInt("Player_CSP", 2001);
        Enter("gensui_02");
        Hull(new Vector3(12, 0, 0));
        BuildShip();
        new GameObject("Init").AddComponent<InitBase>();
        Host.Run(3f);
        // Three seconds in, button 3 does not yet fire the CSP ram. After 8.5 s it does, with
        // attack 20, half a unit below its mount point.
        Tap(KeyCode.Joystick1Button3);
        Assert.Empty(Object.FindObjectsOfType<Bullet_CSP>());
        Host.Run(5.5f);
        Tap(KeyCode.Joystick1Button3);
        var ram = Object.FindObjectsOfType<Bullet_CSP>().Single();
        Assert.Equal(20, ram.myattack);
        Assert.Equal(ship.Ship_CSP_Point.position - new Vector3(0, 0.5f, 0), ram.transform.position);

        // Yaw 75 with button 4 held and 5 tapped fires four side shells with attack 25 and id
        // 3001, moving fast along +x toward the hull at x 12.
        Look(75, 5);
        Host.SetKey(KeyCode.Joystick1Button4, true);
        Host.Step();
        Tap(KeyCode.Joystick1Button5);
        Host.Run(0.1f);
        var shells = Object.FindObjectsOfType<BulletBase>();
        Assert.Equal(4, shells.Length);
        Assert.All(shells, b => { Assert.Equal(25, b.myattack); Assert.Equal(3001, b.equitid); Assert.True(b.GetComponent<Rigidbody>().velocity.x > 30); });
        // Within 0.5 s all four are gone: each has returned to the Bullet_CXP_01 cache and left a
        // Hit_01 effect. A second tap fires nothing and shows the right-side cooldown marker.
        Host.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<BulletBase>());
        Assert.Equal(4, CacheManager.instance.Cache["Bullet_CXP_01"].Count);
        Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name.Contains("Hit_01")));
        Tap(KeyCode.Joystick1Button5);
        Assert.Empty(Object.FindObjectsOfType<BulletBase>());
        Assert.True(ship.CXP_Right_CDui.gameObject.activeSelf);
        Host.SetKey(KeyCode.Joystick1Button4, false);
        Host.Run(1.5f);
        // Once the cooldown has passed, the RT axis alone fires four shells with attack 40 and id
        // 11001.
        Host.SetAxis("XboxRT", 1);
        Host.Step();
        Host.SetAxis("XboxRT", 0);
        Host.Run(0.1f);
        Assert.Equal(4, Object.FindObjectsOfType<BulletBase>().Count(b => b.myattack == 40 && b.equitid == 11001));

        // Facing backward at 180 selects HYT, and two taps drop two bombs with power 80.
        Look(180);
        Host.SetKey(KeyCode.Joystick1Button4, true);
        Tap(KeyCode.Joystick1Button5);
        Tap(KeyCode.Joystick1Button5);
        Assert.Equal(new[] { 80, 80 }, BombManager.instance.bombs.Select(b => b.GetComponent<BombBoxItem>().power));
        Host.SetKey(KeyCode.Joystick1Button4, false);

        // Yaw 5 selects LD; one tap accounts for 6 LD shells and shows the LD cooldown marker.
        Look(5);
        Tap(KeyCode.Joystick1Button5);
        Host.Run(1f);
        Assert.Equal(6, Shells("Bullet_LD_01"));
        Assert.True(ship.LD_CDui.gameObject.activeSelf);

        Look(270);
        // At 270 with button 1 held, the tap fires five PJP shells and no side shells, so button 1
        // takes over from the CXP_Left choice.
        Host.SetKey(KeyCode.Joystick1Button1, true);
        Tap(KeyCode.Joystick1Button5);
        Host.Run(0.6f);
        Assert.Equal(5, Shells("Bullet_PJP_01"));
        Assert.DoesNotContain(Object.FindObjectsOfType<BulletBase>(), b => b.name.StartsWith("Bullet_CXP"));
    }

    [Fact]
    public void HeadYawPicksTheWeapon()
    {
        Enter("gensui_02");
        BuildShip();
        // Each pair is a yaw and the weapon it must select: LD near 0 and 360, empty bands in
        // between, CXP_Right at 90, HYT at 180 and CXP_Left at 270.
        var bands = new[] { (10f, BulletType.LD), (20f, BulletType.LD_right_Empty), (40f, BulletType.CXP_Right_Empty), (90f, BulletType.CXP_Right),
            (180f, BulletType.HYT), (270f, BulletType.CXP_Left), (320f, BulletType.CXP_Left_Empty), (340f, BulletType.LD_left_Empty), (350f, BulletType.LD) };
        foreach (var band in bands)
        {
            Look(band.Item1);
            Host.Step();
            Assert.Equal(band.Item2, ship.curbullettype);
        }
        // No countdown text is shown in gensui_02.
        Assert.Equal("", ship.timerTextMesh.text);
    }

    [Fact]
    public void HitsTakeAttackMinusDefenceAndTheTablesSlowOrBurn()
    {
        Enter("Fengkuanglueduo");
        BuildShip();
        Host.Run(0.5f);
        // Each 30-attack hit removes 20 Hp. Id 2001 halves MoveSpeed to 7.5, a second hit does not
        // halve it again, and after 3 s the speed is back to 15.
        HitBy(30, 2001);
        Assert.Equal(480, ship.Hp);
        Assert.Equal(7.5f, move.MoveSpeed);
        HitBy(30, 2001);
        Assert.Equal(460, ship.Hp);
        Assert.Equal(7.5f, move.MoveSpeed);
        Host.Run(3f);
        Assert.Equal(15f, move.MoveSpeed, 4);
        // Id 9002 with attack 5 costs nothing at once, then burns 20 Hp within about 4 s and
        // clears buffburn. A CSP-type shot must end up inactive after contact.
        HitBy(5, 9002);
        Assert.Equal(460, ship.Hp);
        Host.Run(4.1f);
        Assert.Equal(440, ship.Hp);
        Assert.False(ship.buffburn);
        Assert.False(HitBy(0, 0, BulletType.CSP).activeSelf);
    }

    [Fact]
    public void DamageRaisesTheSmokeAndDeathRestartsTheScene()
    {
        Enter("Fengkuanglueduo");
        BuildShip();
        Host.Run(0.5f);
        var rig = head.parent.parent;
        // Cumulative hurt of 25, 26, 200, 201, 400 and 401 gives no smoke, then smoke 0 from 26,
        // smoke 1 from 201 and smoke 2 from 401, checked as the highest active index. The final 99
        // then kills the ship.
        foreach (var step in new[] { (25, -1), (1, 0), (174, 0), (1, 1), (199, 1), (1, 2) })
        {
            ship.IsHurt(step.Item1);
            Assert.Equal(step.Item2, System.Array.FindLastIndex(ship.Smokes, s => s.gameObject.activeSelf));
        }
        ship.IsHurt(99);
        Assert.False(ship.GetComponent<Collider>().enabled);
        Assert.True(head.Find("Camera").GetComponent<Grayscale>().enabled);
        Assert.True(ship.transform.Find("Ship_1_box").GetComponent<Animation>().IsPlaying("Death_01"));
        Assert.True(ship.jackbodyobj.activeSelf);
        Assert.Equal(0f, move.MoveSpeed);
        Assert.False(rig.GetComponent<CarmeraFollow>().enabled);
        Assert.True(ship.SeaMans[0].GetChild(0).GetComponent<Animator>().GetBool("die"));
        // Within 2.9 s the camera rig has pulled back to a local z between -8 and -7. By 5.5 s the
        // ship is destroyed and the same scene has loaded again.
        Host.Run(2.9f);
        Assert.InRange(rig.localPosition.z, -8f, -7f);
        Host.Run(2.6f);
        Assert.True(ship == null);
        Assert.Equal("Fengkuanglueduo", Application.loadedLevelName);
    }

    [Fact]
    public void TheMissionCountdownShowsMinutesAndEndsInDeath()
    {
        Enter("Fengkuanglueduo");
        BuildShip();
        Host.Run(1.5f);
        // The display drops fractions of a second: 61 - 0.6 = 60.4 reads 01 : 00, and 10 - 1 = 9
        // reads 00 : 09.
        Assert.Equal("04 : 58", ship.timerTextMesh.text);
        ship.timer = 61;
        Host.Run(0.6f);
        Assert.Equal("01 : 00", ship.timerTextMesh.text);
        ship.timer = 10;
        Host.Run(1f);
        Assert.Equal("00 : 09", ship.timerTextMesh.text);
        // At zero the ship dies (its collider goes off), and the timer stays at 0 rather than
        // going negative.
        ship.timer = 0;
        Host.Run(1f);
        Assert.False(ship.GetComponent<Collider>().enabled);
        Host.Run(1f);
        Assert.Equal(0f, ship.timer);
    }

    [Fact]
    public void TheScenesCrewTakeTheirPointsWithTheirSceneSection()
    {
        Enter("Fengkuanglueduo");
        BuildShip();
        Host.Step();
        // The crew points are the SeaMans transforms named by number, each holding its spawned NPC
        // as the first child.
        var bosun = ship.SeaMans.Single(p => p.name == "1").GetChild(0).GetComponent<Chat_NPC>();
        var gunner = ship.SeaMans.Single(p => p.name == "2").GetChild(0).GetComponent<Chat_NPC>();
        Assert.Equal("NPC_Bosun_01(Clone)", bosun.name);
        Assert.False(bosun.UseChat);
        Assert.True(gunner.UseChat);
        Assert.Equal(1, gunner.SectionId);
        Assert.Equal(head.gameObject, gunner.Target);
        // The gunner's seat is also written to PlayerPrefs under seaman_2.
        Assert.Equal(2, PlayerPrefs.GetInt("seaman_2"));
    }

    [Fact]
    public void EquipmentChangesAreSavedAndLoadedByTheNextShip()
    {
        Enter("Fengkuanglueduo");
        BuildShip();
        Host.Run(0.5f);
        // One id per part, applied in turn; apart from 1005, each id must then be saved under its
        // Player_ key.
        foreach (var id in new[] { 1005, 2001, 3002, 4002, 5002, 7001, 8001, 9001, 10001, 11000 })
            StateManager.instance.ChangeEquitFunction(id);
        Host.Run(1f);
        var firstMortar = ship.PJP_mesh_Left;
        // Swapping the mortar to 9002 destroys the old mesh within 4 s and mounts a PJP_02 copy
        // whose _DisValue has returned to near 0.
        StateManager.instance.ChangeEquitFunction(9002);
        Host.Run(4f);
        Assert.True(firstMortar == null);
        Assert.Equal("PJP_02_fight(Clone)", ship.PJP_mesh_Left.name);
        Assert.Equal(0f, ship.PJP_mesh_Right.GetComponent<EquitShowHide>().mymaterial.GetFloat("_DisValue"), 1);
        Assert.Equal(new[] { 2001, 3002, 4002, 5002, 7001, 8001, 9002, 10001, 11000 },
            new[] { "CSP", "CXP", "CT", "CF", "LD", "XZP", "PJP", "HYT", "ZP" }.Select(p => PlayerPrefs.GetInt("Player_" + p)));
        Assert.Equal("CT_02_fight(Clone)", ship.Ship_CT_Point.GetChild(0).name);
        Assert.Equal(ship.Ship_PJP_Left_Point, ship.PJP_mesh_Left.transform.parent);
        // After a restart, the rebuilt ship reads the saved ids and stats: 800 Hp, defense 20, CXP
        // attack 40, ZP attack 50 and speed 20.
        GameSceneManager.GetInstance().ReStartCurrentScene();
        Host.Run(2.5f);
        Furnish();
        BuildShip();
        Host.Run(0.5f);
        Assert.Equal(new[] { 800, 20, 40, 7001, 2001, 9002, 50 }, new[] { ship.Hp, ship.defense, ship.Attack_CXP, ship.LDid, ship.CSPid, ship.PJPid, ship.Attack_ZP });
        Assert.Equal(20f, move.MoveSpeed);
        Assert.Equal("CXP_02_fight(Clone)", ship.CXP_mesh.name);
    }

    [Fact]
    public void ChangingAPartAgainOrToNoneKeepsTheMountsWhole()
    {
        PlayerPrefs.SetInt("Player_PJP", 9001);
        Enter("Fengkuanglueduo");
        BuildShip();
        Host.Run(2f);
        var cannons = ship.CXP_mesh;
        var log = Logged(() =>
        {
            // Setting the cannons and the mortar to 0 and fitting 8001 twice must log no
            // KeyNotFoundException and keep the mounts: the ids stay 3001 and 9001, and the right
            // XZP mount keeps two children.
            ship.StartCoroutine(ship.ChangeCXP(0, true));
            ship.StartCoroutine(ship.ChangePJP(0, true));
            StateManager.instance.ChangeEquitFunction(8001);
            Host.Step();
            StateManager.instance.ChangeEquitFunction(8001);
            Host.Step();
        });
        Assert.DoesNotContain("KeyNotFoundException", log);
        Assert.True(cannons != null);
        Assert.Equal(new[] { 3001, 9001 }, new[] { ship.CXPid, ship.PJPid });
        Assert.True(ship.XZP_Right_Point != null && ship.XZP_Left_Point != null);
        Assert.Equal(2, ship.Ship_XZP_Point_Right.childCount);
    }

    [Fact]
    public void InTheRefitRoomPartsSwapInPlaceAndTheHighlightComesOff()
    {
        PlayerPrefs.SetInt("Player_CSP", 2001);
        Enter("Dubochuan_huanzhuang");
        BuildShip(PlayerType.Player);
        // Fitting 9001 and then 9002 in the refit room swaps the mortars in place, leaving only
        // two PJP_0 objects.
        StateManager.instance.ChangeEquitFunction(9001);
        StateManager.instance.ChangeEquitFunction(9002);
        Host.Step();
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("PJP_0")));
        var hull = ship.CT_mesh.transform.GetChild(0).GetComponent<MeshRenderer>();
        var own = hull.sharedMaterial;
        // ShipChangeMetaril puts jihuomat on the hull, and ShipDefaultMaterial restores the very
        // same shared material.
        ship.ShipChangeMetaril();
        Assert.Equal(ship.jihuomat, hull.sharedMaterial);
        ship.ShipDefaultMaterial();
        Assert.Same(own, hull.sharedMaterial);
    }

    [Fact]
    public void TheTemplateShipSetsUpOutsideWar()
    {
        Enter("Dubochuan_huanzhuang");
        BuildShip(PlayerType.PlayerTemplete);
        // The template ship takes its Hp from template entry 4000 and shows the CXP_00_show model.
        Assert.Equal(LocalData.EquitTempleteDataArray[4000].Hp, ship.Hp);
        Assert.Equal("CXP_00_show(Clone)", ship.CXP_mesh.name);
    }

    [Fact]
    public void TheCameraFollowsTheShipAndButton2LooksBackInSlowMotion()
    {
        Enter("gensui_02");
        BuildShip();
        Host.Step();
        var rig = head.parent.parent;
        // The rig sits on Camera_point. Holding button 2 sets timeScale to 0.3, shrinks the ship's
        // box to 0.5 x 0.5 x 1 and moves the rig 1 to 8 units from a point 5 up and 10 back.
        // Releasing restores a timeScale of 1, the 1.5 x 6.5 x 6 box and a rig within 1 unit of
        // the point.
        Assert.Equal(ship.Camera_point.position, rig.position);
        Host.SetKey(KeyCode.Joystick1Button2, true);
        Host.Run(1f);
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), ship.GetComponent<BoxCollider>().size);
        Assert.InRange(Vector3.Distance(rig.position, ship.Camera_point.position + new Vector3(0, 5, -10)), 1f, 8f);
        Host.SetKey(KeyCode.Joystick1Button2, false);
        Host.Run(3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new Vector3(1.5f, 6.5f, 6), ship.GetComponent<BoxCollider>().size);
        Assert.InRange(Vector3.Distance(rig.position, ship.Camera_point.position), 0f, 1f);
    }
}
