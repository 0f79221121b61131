/*
 * Drives GameSceneManager through its scene-changing calls, checking the loaded scene name and the
 * level_now, level_finish, level_max and level_all_pass PlayerPrefs after each one. Change runs
 * the call, then 2.5 seconds of frames, so the change has finished before anything is asserted.
 */
using UnityEngine;
using Xunit;

public class SceneProgressionTests : GameTest
{
    static GameSceneManager Scenes { get { return GameSceneManager.GetInstance(); } }

    static void Change(System.Action call)
    {
        call();
        Host.Run(2.5f);
    }

    [Fact]
    public void LevelsStepThroughTheirScenesAndSaveProgress()
    {
        Boot();
        Change(Scenes.StartGame);
        Assert.Equal("manhua_01", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("level_now"));
        // Pressing P advances from the comic scene to the harbour.
        Change(() => Press(KeyCode.P));
        Assert.Equal("gangkou_01", Application.loadedLevelName);
        Change(SceneManager.instance.GoToNextScene);
        Assert.Equal("jiaoxue_01", Application.loadedLevelName);
        // Leaving jiaoxue_01 for Dengchuan_01 starts level 2, and level_finish rises to 2 with it.
        Change(Scenes.GoToNextScene);
        Assert.Equal("Dengchuan_01", Application.loadedLevelName);
        Assert.Equal(2, PlayerPrefs.GetInt("level_now"));
        Assert.Equal(2, PlayerPrefs.GetInt("level_finish"));
        Change(Scenes.ReStartCurrentScene);
        Assert.Equal("Dengchuan_01", Application.loadedLevelName);
        Change(Scenes.GoToFirstScene);
        Assert.Equal("CaptianRoom_01", Application.loadedLevelName);
        // StartGame from the captain room resumes at the saved level's scene, not at manhua_01.
        Change(Scenes.StartGame);
        Assert.Equal("Dengchuan_01", Application.loadedLevelName);
    }

    [Fact]
    public void CallsDuringAChangeAreIgnored()
    {
        Boot();
        // The second call comes before any frame has run, while the first change is still pending.
        // Only one step forward results.
        Scenes.GoToNextScene();
        Scenes.GoToNextScene();
        Host.Run(2.5f);
        Assert.Equal("gangkou_01", Application.loadedLevelName);
    }

    [Fact]
    public void PassingTheLastLevelMarksAllPassedAndReturnsToTheCaptainRoom()
    {
        Boot();
        Change(() => Scenes.GoToSceneByName("ending"));
        // The name passed was "ending", yet the loaded scene is "Ending".
        Assert.Equal("Ending", Application.loadedLevelName);
        Assert.Equal(10, PlayerPrefs.GetInt("level_max"));
        Change(Scenes.GoToNextScene);
        Assert.Equal("CaptianRoom_01", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("level_all_pass"));
        Assert.Equal(10, PlayerPrefs.GetInt("level_finish"));
    }

    [Fact]
    public void JingYuDuSavesTheNextLevelAndGoesBack()
    {
        Boot();
        Change(() => Scenes.GoToSceneByName("KLH_jingyudu_01"));
        Change(Scenes.JingYuDuHandle);
        Assert.Equal("CaptianRoom_01", Application.loadedLevelName);
        // From KLH_jingyudu_01, level_now becomes 7 and level_finish 8.
        Assert.Equal(7, PlayerPrefs.GetInt("level_now"));
        Assert.Equal(8, PlayerPrefs.GetInt("level_finish"));
    }
}
