/*
 * Makes three NPC talkers speak in turn. One second after Start the first one begins. Each frame
 * while TalkingSequence is set, the current one is checked; once it reports its end it is stopped
 * and the next is started. StopSequenceTalk stops them all and halts the rotation.
 */
using UnityEngine;
using System.Collections;

public class TalkingNpcs : MonoBehaviour
{
    int _index;
    public LookTalkingNormal[] lookTalkings;
    public bool TalkingSequence;
    public static TalkingNpcs instance;
    void Awake()
    {
        instance = this;
    }
	// Use this for initialization
	void Start ()
    {
        _index = 0;
        StartCoroutine("StartSequenceTalk");
	}
	
	// Update is called once per frame
	void Update ()
    {
        Debug.Log("TalkingSequence:::"+TalkingSequence);
        // The index wraps modulo 3, so only the first three entries take part, in the order 0, 1,
        // 2, 0.
        if(TalkingSequence && lookTalkings[_index%3].CheckEnd())
        {
            lookTalkings[_index%3].StopTalkingInSequencely();
            _index ++;
            lookTalkings[_index%3].StartTalkingSequencely();
        }    
	}

    //顺序对话
    public IEnumerator StartSequenceTalk()
    {
        yield return new WaitForSeconds(1f);
        TalkingSequence = true;
        lookTalkings[_index].StartTalkingSequencely();
    }

    //顺序对话停止
    public void StopSequenceTalk()
    {
        foreach(LookTalkingNormal temp in lookTalkings)
            temp.StopTalkingInSequencely();
        TalkingSequence = false;

    }
}
