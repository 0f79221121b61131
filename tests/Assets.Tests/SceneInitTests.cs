/*
 * Checks the per-scene init scripts. Each test enters a scene through ShipScene and usually builds
 * the player ship, then creates the init component with Init so its inspector fields are set
 * before it wakes. Results are read from PlayerPrefs grant keys, the ship's weapon fields and the
 * target of the TaskInstructions singleton. GaiZhuang holds the three part keys that the refit
 * scenes grant, and two tests share it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneInitTests : ShipScene
{
    static readonly string[] GaiZhuang = { "3002have", "4002have", "5002have" };

    [Fact]
    public void SceneInitEquipsTheScenesGearAndGivesControlAndTheArrow()
    {
        Enter("gensui_02");
        BuildShip();
        // Control is cleared first, so the assert after Init shows that InitBase gives it back.
        StateManager.instance.isControl = false;
        var goal = new GameObject("Goal").transform;
        Init<InitBase>(i => i.target = goal);
        Assert.True(StateManager.instance.isControl);
        // The gear asserts follow one Step, so they see what happened in the frame after the init
        // woke.
        Host.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("10001have"));
        Assert.Equal(10001, PlayerPrefs.GetInt("Player_HYT"));
        Assert.Equal(10001, ship.HYTid);
        Assert.Equal(80, ship.Attack_HYT);
        Assert.Equal(ship.Ship_HYT_Point, ship.HYT_mesh.transform.parent);
        Assert.Equal(goal, TaskInstructions.instance.tasktarget);
        Assert.Equal(ship.jiantou, TaskInstructions.instance.transform);
    }

    [Fact]
    public void RewardsAndGrantsStopOnceEveryLevelIsPassed()
    {
        Enter("gaizhuangjiaoxue_01");
        BuildShip();
        Init<InitBase>();
        Assert.All(GaiZhuang, k => Assert.Equal(1, PlayerPrefs.GetInt(k)));
        StateManager.instance.GetEquit_ZhuiJi();
        Assert.Equal(10001, ship.HYTid);

        // Every key the earlier grants set is deleted, so a value of 1 afterwards could only come
        // from a new grant.
        var granted = GaiZhuang.Concat(new[] { "10001have", "Player_CT" }).ToArray();
        foreach (var k in granted) PlayerPrefs.DeleteKey(k);
        // With level_all_pass set, the same grant calls below must leave all these keys at 0.
        PlayerPrefs.SetInt("level_all_pass", 1);
        GameSceneManager.GetInstance().ReStartCurrentScene();
        Host.Run(2.5f);
        StateManager.instance.GetEquit_ZhuiJi();
        StateManager.instance.GetEquit_Jiaoxue();
        // The scene objects are built again after the restart, as Enter does after its scene
        // change.
        Furnish();
        Init<HuanzhuangJXInit>();
        Assert.All(granted, k => Assert.Equal(0, PlayerPrefs.GetInt(k)));
        BuildShip();
        Init<InitBase>();
        Assert.All(GaiZhuang, k => Assert.Equal(0, PlayerPrefs.GetInt(k)));
        GameSceneManager.GetInstance().GoToSceneByName("gensui_02");
        Host.Run(2.5f);
        Furnish();
        BuildShip();
        Init<InitBase>();
        Host.Step();
        // After all levels are passed, gensui_02 leaves the ship with item id 0. The first test
        // shows the same scene equipping 10001 otherwise.
        Assert.Equal(0, ship.HYTid);
    }

    [Fact]
    public void RefitSceneGrantsItsParts()
    {
        Enter("Dubochuan_huanzhuang");
        Init<HuanzhuangJXInit>();
        Assert.All(GaiZhuang, k => Assert.Equal(1, PlayerPrefs.GetInt(k)));
    }

    [Fact]
    public void RouteScenesPointTheShipsArrowAndShowTheTaskText()
    {
        Enter("Dubochuan_lushang");
        BuildShip();
        var goal = new GameObject("Goal").transform;
        Init<DuobochuanlushangInit>(i => i.target = goal);
        Init<KLH_VR_FightInit>();
        Host.Step();
        Assert.Equal(goal, ship.jiantou.GetComponent<TaskInstructions>().tasktarget);
        Assert.True(ship.TaskDes.activeSelf);
        // The expected text holds a CRLF line break, and the comparison includes it.
        Assert.Equal("Sink the traitors ahead,\r\ntake our treasures back!", ship.TaskDes.GetComponent<TextMesh>().text);
        // Six seconds later the task text has hidden itself.
        Host.Run(6f);
        Assert.False(ship.TaskDes.activeSelf);
    }

    [Fact]
    public void OutpostInitShowsItsHintOnlyAtTheSecondStep()
    {
        Enter("Haijun_qianshao");
        BuildShip();
        var parts = new[] { "Notice", "Trigger", "Power", "Flag", "Attack" }.Select(n => new GameObject(n)).ToArray();
        var init = Init<initQianshao>(i => { i.NoticeObject = parts[0]; i.JingyuTrigger = parts[1]; i.GetPowerEffect = parts[2]; i.flag_second = parts[3]; i.AttackEffect = parts[4]; });
        // Power is switched off after Init, so SecondStep's turning it on is visible.
        parts[2].SetActive(false);
        Host.Step();
        Assert.False(parts[0].activeSelf || parts[1].activeSelf);
        init.SecondStep();
        Assert.True(parts[0].activeSelf && parts[1].activeSelf && parts[2].activeSelf);
        // SecondStep places the power effect at the main camera's position.
        Assert.Equal(Camera.main.transform.position, parts[2].transform.position);
        Assert.Equal(parts[0].transform, TaskInstructions.instance.tasktarget);
        init.ChangeTargetToSecond();
        Assert.Equal(parts[3].transform, TaskInstructions.instance.tasktarget);
        // The attack effect stays off through the target change.
        Assert.False(parts[4].activeSelf);
        init.CloseTarget();
        Assert.False(parts[0].activeSelf);
    }
}
