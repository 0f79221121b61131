/*
 * Thin MonoBehaviour front for GameSceneManager's scene transitions, reachable through the static
 * instance set in Awake, where the last Awake to run wins. Setting goToFirstScene makes the next
 * Update go to the first scene once.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{

    public static SceneManager instance;
    public bool goToFirstScene;
    void Awake()
    {
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        if (goToFirstScene)
        {
            goToFirstScene = false;
            GoToFirstScene();
        }
    }
    public void StartGameFunc()
    {
        GameSceneManager.GetInstance().StartGame();
    }
    public void GoToNextScene()
    {
        GameSceneManager.GetInstance().GoToNextScene();
    }
    public void GoToFirstScene()
    {
        GameSceneManager.GetInstance().GoToFirstScene();
    }
    /// <summary>
    /// Marks every level as finished in PlayerPrefs: with 10 levels, level_finish and level_max
    /// become 9 and level_now is reset to 1.
    /// </summary>
    void PassAll()
    {
        int final_level = GameSceneManager.GetInstance().GetLevelNum() - 1;

        PlayerPrefs.SetInt("level_finish", final_level);
        PlayerPrefs.SetInt("level_max", final_level);
        PlayerPrefs.SetInt("level_now", 1);
    }
}
