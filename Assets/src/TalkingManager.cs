/*
 * Stores dialogue lines in one lazily created shared instance, grouped by scene id and then by
 * section id. Each section keeps its lines in the order Add received them. Lookups treat scene id
 * -1 as the current scene reported by GameSceneManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkingManager{
  Dictionary<int, Dictionary<int, List<TalkingData>>> TalkingDataDic;
  private TalkingManager()
  {
    TalkingDataDic = new Dictionary<int, Dictionary<int, List<TalkingData>>>();
  }

  private static TalkingManager instance = null;
  public static TalkingManager GetInstance()
  {
    if (instance == null)
    {
      instance = new TalkingManager();
    }
    return instance;
  }


  /// <summary>
  /// Creates the scene and section containers on first use, so callers need not register them
  /// first; duplicate entries are kept.
  /// </summary>
  public void Add(TalkingData data)
  {
    if (!TalkingDataDic.ContainsKey(data.sceneId))
    {
      TalkingDataDic.Add(data.sceneId, new Dictionary<int, List<TalkingData>>());
    }
    if (!TalkingDataDic[data.sceneId].ContainsKey(data.sectionId))
    {
      TalkingDataDic[data.sceneId].Add(data.sectionId, new List<TalkingData>());
    }
    TalkingDataDic[data.sceneId][data.sectionId].Add(data);
  }

  public Dictionary<int, List<TalkingData>> GetSceneIdDic(int SceneId)
  {
    Dictionary<int, List<TalkingData>> sectionDic = null;
    TalkingDataDic.TryGetValue(SceneId, out sectionDic);
    return sectionDic;
  }
  /// <summary>
  /// Returns null when either the scene or the section is unknown.
  /// </summary>
  public List<TalkingData> GetSectionIdData(int SectionId,int SceneId = -1)
  {
    int sceneId = SceneId == -1 ? GameSceneManager.GetInstance().GetCurrentSceneId : SceneId;
    Dictionary<int, List<TalkingData>> sectionDic = GetSceneIdDic(sceneId);
    List<TalkingData> sentenceList = null;
    if (sectionDic != null)
    {
      sectionDic.TryGetValue(SectionId, out sentenceList);
    }
    return sentenceList;
  }
  public string GetCommonString(int SentenceId, int SectionId = 0, int SceneId = -1)
  {
    string sentenceContent = string.Empty;
    int sceneId = SceneId == -1 ? GameSceneManager.GetInstance().GetCurrentSceneId : SceneId;
    Dictionary<int, List<TalkingData>> sectionDic = GetSceneIdDic(sceneId);
    List<TalkingData> list;
    if (sectionDic != null && sectionDic.TryGetValue(SectionId,out list))
    {
      // Only the first line with the matching sentence id is used; if none matches, or the scene
      // or section is missing, the empty string is returned.
      foreach (TalkingData data in list)
      {
        if (data.sentenceId == SentenceId)
        {
          sentenceContent = data.sentenceContent;
          break;
        }
      }
    }
    return sentenceContent;
  }

}
