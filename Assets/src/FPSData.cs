/*
 * Holds the level's enemy waves as serializable data set in the Inspector, where each wave lists
 * enemy prefabs with the routes and speeds they follow. FPSData is a scene singleton set in Awake.
 * Three release paths hand a wave to FPSEnemyManager.AddEnemyData: by elapsed time, by kill tag,
 * or by call ID.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class RouteData
{
    public SWS.PathManager RouteObj;
    public float Speed;
}
[System.Serializable]
public class EnemyBirthData
{
    public GameObject EnemyObj;
    public List<RouteData> RouteData = new List<RouteData>();
}
[System.Serializable]
public class EnemyWaveData
{
    public float Time;
    public int WaveType;
    public int WaveID;
    public float AttackInterval;
    public EnemyWaveState EnemyWaveState = EnemyWaveState.KILLING;
    /// <summary>
    /// 配置一波敌人的属性。
    /// </summary>
    public List<EnemyBirthData> _EnemyBirthData = new List<EnemyBirthData>();
}

public class FPSData : MonoBehaviour
{
    private static FPSData _this;
    public List<EnemyWaveData> _EnemyWaveData = new List<EnemyWaveData>();

    void Awake()
    {
        _this = this;
    }
    public static FPSData GetInstance()
    {
        // Returns null until an FPSData has run Awake, and if there are several, the last one to
        // wake wins.
        return _this;
    }
    public void SetTime()
    {
        // Releases and removes at most one wave per call. With waves at 10 and 20 and _Time at 25,
        // they are released on two successive calls. Returning right after the removal also stops
        // the loop index from skipping an entry.
        for (int i = 0; i < _EnemyWaveData.Count; i++)
        {
            switch (_EnemyWaveData[i].EnemyWaveState)
            {
                case EnemyWaveState.TIME:
                    if (_EnemyWaveData[i].Time < FPSManager.GetInstance()._Time)
                    {
                        FPSEnemyManager.GetInstance().AddEnemyData(_EnemyWaveData[i]);
                        _EnemyWaveData.RemoveAt(i);
                        return;
                    }
                    break;
                case EnemyWaveState.KILLING:
                    break;
            }
        }
    }
    public void SetKillngEnemy(int tag)
    {
        // Matches KILLING waves by WaveType, releases only the first match and removes it.
        for (int i = 0; i < _EnemyWaveData.Count; i++)
        {
            if (_EnemyWaveData[i].EnemyWaveState == EnemyWaveState.KILLING &&
                _EnemyWaveData[i].WaveType == tag)
            {
                FPSEnemyManager.GetInstance().AddEnemyData(_EnemyWaveData[i]);
                _EnemyWaveData.RemoveAt(i);
                return;
            }
        }
    }
    public void CallEnemy(int tag)
    {
        for (int i = 0; i < _EnemyWaveData.Count; i++)
        {
            // CALL waves are matched by WaveID and not removed, so the same ID can release that
            // wave again.
            if (_EnemyWaveData[i].EnemyWaveState == EnemyWaveState.CALL &&
                _EnemyWaveData[i].WaveID == tag)
            {
                FPSEnemyManager.GetInstance().AddEnemyData(_EnemyWaveData[i]);
                return;
            }
        }
    }
    void Start()
    {

    }
    void Update()
    {

    }
}
