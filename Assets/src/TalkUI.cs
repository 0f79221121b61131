/*
 * Plays a dialogue section on a loop. ReadSentences caches the speaker and sentences from
 * TalkingManager. ShowStreammingSpeaking then starts a coroutine that shows each line with its
 * audio clip and waits for it. ReadSentences must run first, since the coroutine indexes sentences
 * directly. StopSpeaking clears the flag and the clip and stops every coroutine on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
///对话展示。注意：挂再带有source组件物体
///</summary>
[RequireComponent(typeof(AudioSource))]
public class TalkUI : MonoBehaviour
{
	public Text sentenceContent;
	[HideInInspector]
    public List<string> sentences;//句子集合
	[HideInInspector]
    public string talkingActor;//说话者
    [HideInInspector]
    public AudioSource talkSource;//说话源
    public int sectionID;
    private bool startShow;
    void Start()
    {
        sentences = new List<string>();
        talkSource = this.gameObject.GetComponent<AudioSource>();
    }
    //对话解析
    public void ReadSentences()
    {
        if (sentences != null)
        {
            sentences.Clear();
        }

        // The speaker comes from the first entry only, so the whole section is shown under that
        // one name.
        talkingActor = TalkingManager.GetInstance().GetSectionIdData(sectionID)[0].actorName;
            for (int i = 0; i < TalkingManager.GetInstance().GetSectionIdData(sectionID).Count;i++ )
            {
                sentences.Add(TalkingManager.GetInstance().GetSectionIdData(sectionID)[i].sentenceContent);
        }
    }
    //持续循环显示对话 (streamming)
    public IEnumerator ShowSentence(int i)
    {
        while (startShow)
        {

            // Wraps back to the start, so with three sentences the order is 0, 1, 2, 0 and so on
            // until stopped.
            if ((i) == TalkingManager.GetInstance().GetSectionIdData(sectionID).Count)
            {
                i = 0;
            }
                sentenceContent.text = talkingActor + "\n" + sentences[i];
                talkSource.clip = Resources.Load(TalkingManager.GetInstance().GetSectionIdData(sectionID)[i].audioRes.ToString()) as AudioClip;
                talkSource.Play();
                // Each line stays up for its clip length plus one second, for example 5 seconds
                // for a 4-second clip.
                yield return new WaitForSeconds(talkSource.clip.length+1f);
                i++;

        }
        startShow = false;
    }
    //对话开始
    public void ShowStreammingSpeaking(int i = 0)
    {
        startShow = true;
        StartCoroutine(ShowSentence(i));
    }
    //对话停止
    public void StopSpeaking()
    {
        startShow = false;
        talkSource.Stop();
        talkSource.clip = null;
        StopAllCoroutines();
    }
}
