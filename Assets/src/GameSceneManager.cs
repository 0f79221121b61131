/*
 * Tracks scene progression page by page. Rows are registered through Add; navigation methods then
 * pick the current SceneIdData, set the game state and start a fade, and DelayCall loads the
 * chosen scene. Each row's SceneShowIndex is either a page number N or N_M, and rows sharing N
 * form a group that plays in order before page N+1. arrayIndex is the current page, saved as
 * level_now; level_finish holds the furthest page reached and level_max the last page index.
 * _isChangingScene blocks GoToNextScene until ReviveChangingScene clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GameSceneManager
{
    /// <summary>
    /// Every row by id, including group members after the first.
    /// </summary>
    public Dictionary<int, SceneIdData> AllSceneIdDataDic;
    /// <summary>
    /// Only the rows that start a page, written as plain N or N_0.
    /// </summary>
    public Dictionary<int, SceneIdData> SceneIdDataDic;
    /// <summary>
    /// Groups keyed by page number, kept in the order Add received them; num_in_scene indexes into
    /// each.
    /// </summary>
    public Dictionary<int, List<SceneIdData>> ManySceneIdDatasInOneKey;
    public Dictionary<string, Dictionary<int, string>> dic;

    public bool Fade = false;
    public bool _isChangingScene;
    public bool dataLoadComplete = false;
    public bool BackFirstScene = false;

    private static GameSceneManager instance;
    private readonly int sceneId;
    private int num_in_scene = 0;
    private int arrayIndex = 0;
    /// <summary>
    /// Maps a page index to a scene id; it is built once all rows are added.
    /// </summary>
    private int[] indexToIdArray;
    private SceneIdData currentSceneIdData = null;

    private GameSceneManager()
    {
        if (AllSceneIdDataDic == null)
            AllSceneIdDataDic = new Dictionary<int, SceneIdData>();
        if (SceneIdDataDic == null)
            SceneIdDataDic = new Dictionary<int, SceneIdData>();
        if (ManySceneIdDatasInOneKey == null)
            ManySceneIdDatasInOneKey = new Dictionary<int, List<SceneIdData>>();
        // Resumes at the saved page, or at page 1 if none was saved.
        arrayIndex = PlayerPrefs.GetInt("level_now", 1);
    }

    public bool IsFirstPage
    {
        get { return arrayIndex <= 1; }
    }
    public bool IsLastPage
    {
        // level_finish reads 0 when unset, so a fresh save is never on the last page.
        get { return arrayIndex == PlayerPrefs.GetInt("level_finish") && PlayerPrefs.GetInt("level_finish") > 1; }
    }
    public bool IsFirstPlayGame
    {
        get { return PlayerPrefs.GetInt("level_finish") <= 1; }
    }
    public int GetCurrentSceneId
    {
        get { return currentSceneIdData.id; }
    }
    public int GetLevelNum()
    {
        return indexToIdArray.Length;
    }

    /// <summary>
    /// 单例
    /// </summary>
    /// <returns></returns>
    public static GameSceneManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameSceneManager();
        }
        return instance;
    }

    /// <summary>
    /// dataCount is the expected total number of rows, and the lookup array is built only on the
    /// call that reaches it. For example, rows "0", "1_0", "1_1" and "2" put three rows in
    /// SceneIdDataDic and one two-row group under 1, giving an array of length 3 and level_max 2.
    /// </summary>
    public void Add(int id, SceneIdData data, int dataCount)
    {
        AllSceneIdDataDic.Add(id, data);

        string[] tempWord = data.SceneShowIndex.Split('_');
        if (tempWord.Length == 1)
        {
            SceneIdDataDic.Add(id, data);
        }
        else if (tempWord.Length == 2)
        {
            if (tempWord[1] == "0")
            {
                SceneIdDataDic.Add(id, data);
            }
            if (ManySceneIdDatasInOneKey.ContainsKey(int.Parse(tempWord[0])))
            {
                ManySceneIdDatasInOneKey[int.Parse(tempWord[0])].Add(data);
            }
            else
            {
                List<SceneIdData> tempData = new List<SceneIdData>();
                tempData.Add(data);
                ManySceneIdDatasInOneKey.Add(int.Parse(tempWord[0]), tempData);
            }
        }
        if (AllSceneIdDataDic.Count == dataCount)
        {
            indexToIdArray = new int[SceneIdDataDic.Count];
            // Page numbers must run from 0 to the page-row count minus one, or indexing the array
            // fails.
            foreach (SceneIdData nowData in SceneIdDataDic.Values)
            {
                tempWord = nowData.SceneShowIndex.Split('_');
                if(tempWord.Length == 1)
                    indexToIdArray[int.Parse(nowData.SceneShowIndex)] = nowData.id;
                else if(tempWord.Length == 2)
                {
                    if(tempWord[1] == "0")
                        indexToIdArray[int.Parse(tempWord[0])] = nowData.id;
                }
            }
            PlayerPrefs.SetInt("level_max", SceneIdDataDic.Count-1);
            Debug.Log("SceneIdData Load Complete!");
            dataLoadComplete = true;
        }
    }

    public bool AddArrayIndex()
    {
        bool isAllPass = false;
        // Returns true when stepping past level_max, which also sets level_all_pass, and then
        // clamps the index back. With level_max 2, index 2 becomes 3, the call returns true, and
        // the index ends at 2.
        arrayIndex++;
        if (arrayIndex > PlayerPrefs.GetInt("level_max"))
        {
            isAllPass = true;
            PlayerPrefs.SetInt("level_all_pass", 1);
        }
        arrayIndex = Mathf.Min(arrayIndex, PlayerPrefs.GetInt("level_max"));
        return isAllPass;
    }
    public void MinusArrayIndex()
    {
        arrayIndex--;
        arrayIndex = Mathf.Max(arrayIndex,0);
    }

    public void Clear_num_in_scene()
    {
        num_in_scene = 0;
    }

    public void GoToFirstScene()
    {
        int id = indexToIdArray[0];
        if (SceneIdDataDic.ContainsKey(id))
        {
            SceneIdDataDic.TryGetValue(id, out currentSceneIdData);
        }
        SetGameStateAndFadeOut();
    }

    public void GoToNextScene()
    {
        if (_isChangingScene) return;
        HandleGoNextSceneData(arrayIndex);
    }
    public void ReStartCurrentScene()
    {
        SetGameStateAndFadeOut();
    }
    public void StartGame()
    {
        // Page 0 is left through the normal next-scene step instead of being reloaded.
        if (arrayIndex == 0)
        {
            GoToNextScene();
            return;
        }
        GoToSceneByIndex(arrayIndex);
    }

    public void GoToSceneByIndex(int _index = 0)
    {
        int id = indexToIdArray[_index];
        if (SceneIdDataDic.ContainsKey(id))
        {
            SceneIdDataDic.TryGetValue(id, out currentSceneIdData);
        }
        SetGameStateAndFadeOut();
    }

    public SceneIdData GetSceneIdDataByArrayIndex(int _index = 0)
    {
        SceneIdData _data = null;
        int id = indexToIdArray[_index];
        if (SceneIdDataDic.ContainsKey(id))
        {
            SceneIdDataDic.TryGetValue(id, out _data);
        }
        return _data;
    }

    /// <summary>
    /// Advances within the current page's group first; the page index moves only when the group is
    /// used up or the page has none. For group 1 with two rows at num_in_scene 0, the first call
    /// selects the group's second row. The second call resets num_in_scene and moves to page 2.
    /// </summary>
    private void HandleGoNextSceneData(int _arrayIndex = 0)
    {
        _isChangingScene = true;
        int id = 0;
        if (!SetNumInScene(_arrayIndex))
        {
            // The page index still advances, but page 0's scene is chosen; the return keeps
            // SetGameStateAndFadeOut from running twice.
            if (BackFirstScene)
            {
                AddArrayIndex();
                GoToFirstScene();
                return;
            }
            // After the last page, page 0's data is chosen while arrayIndex stays clamped at
            // level_max.
            if (AddArrayIndex())
            {
                id = indexToIdArray[0];
                if (SceneIdDataDic.ContainsKey(id))
                {
                    SceneIdDataDic.TryGetValue(id, out currentSceneIdData);
                }
            }
            else
            {
                id = indexToIdArray[arrayIndex];
                if (SceneIdDataDic.ContainsKey(id))
                {
                    SceneIdDataDic.TryGetValue(id, out currentSceneIdData);
                }
            }
        }
        SetGameStateAndFadeOut();
    }
    private void SetGameStateAndFadeOut()
    {
        StateManager.instance.gamestate = (currentSceneIdData != null) ? (GameState)currentSceneIdData.GameState : GameState.Peace;
        FadeInOutUI.instance.FadeOut();
    }
    /// <summary>
    /// Returns false and rewinds num_in_scene to 0 when the group is used up, and returns false
    /// without changes when the page has no group.
    /// </summary>
    private bool SetNumInScene(int _arrayIndex)
    {
        bool hasNextScene = false;
        if (ManySceneIdDatasInOneKey.ContainsKey(_arrayIndex))
        {
            List<SceneIdData> _temp = null;
            if (ManySceneIdDatasInOneKey.TryGetValue(_arrayIndex, out _temp))
            {
                ++num_in_scene;
                if (num_in_scene < _temp.Count)
                {
                    currentSceneIdData = _temp[num_in_scene];
                    hasNextScene = true;
                }
                else
                {
                    num_in_scene = 0;
                    hasNextScene = false;
                }
            }

        }
        return hasNextScene;
    }

    /// <summary>
    /// Runs only when iterated, for example through StartCoroutine. Page 0 is not saved; otherwise
    /// level_finish only grows. Fade becomes true once loading finishes.
    /// </summary>
    public IEnumerator DelayCall()
    {
        if (arrayIndex != 0)
        {
            PlayerPrefs.SetInt("level_now", arrayIndex);
            int _temp = Mathf.Max(PlayerPrefs.GetInt("level_finish"), arrayIndex);
            PlayerPrefs.SetInt("level_finish", _temp);
        }

        AsyncOperation async = Application.LoadLevelAsync(currentSceneIdData.SceneName);
        yield return async;

        Debug.Log("Loading complete");
        Fade = true;
    }

    public int GetCurrentPageIndex()
    {
        return arrayIndex;
    }

    /// <summary>
    /// Passing -1 returns the current selection; any other id is looked up among all rows, group
    /// members included, and gives null if absent.
    /// </summary>
    public SceneIdData GetSceneIdData(int _sceneId = -1)
    {
        SceneIdData _temp = null;
        if (_sceneId == -1)
        {
            _temp = currentSceneIdData;
        }
        else
        {
            AllSceneIdDataDic.TryGetValue(_sceneId, out _temp);
        }

        return _temp;
    }

    public SceneIdData GetCurrentSceneData()
    {
        return currentSceneIdData;
    }

    //直接跳转到编辑器的指定场景做测试
    public void GoToSceneByName(string sceneName)
    {
        // The first case-insensitive name match sets both the page and the group position, so
        // later GoToNextScene calls continue from that row.
        foreach (SceneIdData data in AllSceneIdDataDic.Values)
        {
            if (string.Equals(data.SceneName, sceneName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                string[] tempWord = data.SceneShowIndex.Split('_');
                if (tempWord.Length == 1)
                {
                    arrayIndex = int.Parse(data.SceneShowIndex);
                }
                else if (tempWord.Length == 2)
                {
                    arrayIndex = int.Parse(tempWord[0]);
                    num_in_scene = int.Parse(tempWord[1]);
                }
                currentSceneIdData = data;
                SetGameStateAndFadeOut();
                break;
            }
        }
    }
    /// <summary>
    /// Saves the next page, clamped and possibly setting level_all_pass, as both level_now and
    /// level_finish. It leaves the in-memory page unchanged and then selects page 0's scene.
    /// </summary>
    public void JingYuDuHandle()
    {
        int temp = arrayIndex;
        AddArrayIndex();
        PlayerPrefs.SetInt("level_now", arrayIndex);
        PlayerPrefs.SetInt("level_finish", arrayIndex);
        arrayIndex = temp;
        GoToFirstScene();
    }

    public void ReviveChangingScene()
    {
        _isChangingScene = false;
    }
}
