/*
 * Drives a timed caption display. Callers pick a dialogue entry by id through
 * ShowStreamingSpeaking or ShowRepeatSpeaking, which load the speaker name and turn on a mode
 * flag. FixedUpdate then runs a step counter that fades the text in, shows a line, fades it out
 * and waits before the next cycle. Streaming mode moves on one sentence per cycle until all are
 * shown. Repeating mode shows the first sentence every cycle until finishSHownRepeating is set.
 * With no mode active, both text fields are cleared every fixed step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 实参说话
/// </summary>
public class TalkingUI : MonoBehaviour
{
    private TalkingData data;
    public Text shownContent;
    public Text shownName;
    public string[] talkingContent;
    public string talkingPersonName;
    public int talkingActor;
    public int sentenceCount;
    public bool startShownStreaming;
    public bool startShownRepeating;
    public bool finishSHownRepeating;
    /// <summary>
    /// Step counter for the display cycle. It restarts at -30 after fade-out, so a new cycle passes
    /// 0 after 30 steps.
    /// </summary>
    private int frameControl;
    public TalkingType talkingType;

    /// <summary>
    /// Set in Awake, so with several instances the last one to wake is the one reached through it.
    /// </summary>
    public static TalkingUI instance;

    public Color nameColor;
    public Color contentColor;
    public Color transParent;
    void Awake()
    {
        instance = this;
    }


    void Start()
    {
        frameControl = 0;
        startShownStreaming = false;
        startShownRepeating = false;
        finishSHownRepeating = false;
        // Hides both texts at start so nothing shows before a mode is turned on.
        this.shownContent.CrossFadeAlpha(0, 0.1f, true);
        this.shownName.CrossFadeAlpha(0, 0.1f, true);
        talkingType = TalkingType.streaming;


        nameColor = this.shownName.color;
        contentColor = this.shownContent.color;
        transParent = new Color(0f, 0f, 0f, 0f);

    }


    void FixedUpdate()
    {
        if (startShownStreaming || startShownRepeating)
        {
            frameControl++;
            // Reached only on later cycles, since the counter starts at 0 and is incremented
            // before this check. This is where a finished run is stopped.
            if (frameControl == 0)
            {
                if (talkingType == TalkingType.streaming)
                {
                    // Example with two sentences: cycle one shows index 0 and the count becomes 1,
                    // cycle two shows index 1 and the count becomes 2, then this check ends
                    // streaming.
                    if (sentenceCount == talkingContent.Length)
                    {
                        startShownStreaming = false;
                    }
                }
                else if (talkingType == TalkingType.repeating)
                {
                    if (finishSHownRepeating)
                    {
                        startShownRepeating = false;
                        finishSHownRepeating = false;
                    }
                }

            }

            if (frameControl == 25)
            {
                this.shownContent.CrossFadeAlpha(1, 0.2f, true);
                this.shownName.CrossFadeAlpha(1, 0.2f, true);
                if (talkingType == TalkingType.streaming)
                {
                    ShowContentOnScreen(sentenceCount);
                    if (sentenceCount < talkingContent.Length)
                    {
                        sentenceCount++;
                    }
                }
                else if (talkingType == TalkingType.repeating)
                {
                    ShowContentOnScreen(0);
                }
            }
            // After fade-out the counter goes to -30, giving 55 steps before the next line appears
            // at step 25.
            if (frameControl == 150)
            {
                this.shownName.CrossFadeAlpha(0, 0.2f, true);
                this.shownContent.CrossFadeAlpha(0, 0.2f, true);
                frameControl = -30;
            }

        }
        else
        {
            // Clears both texts on every step while idle.
            ShowVoidContent();
        }
    }
    public void debug()
    {

    }

    public void LoadContentFromTalkingData(int id)
    {
        // Resets the streaming position so a newly loaded entry starts at its first sentence.
        sentenceCount = 0;
        data = LocalData.TalkingDataArray[id];
        talkingPersonName = data.actorName;

    }

    public void ShowContentOnScreen(int i)
    {

        // Joins the name and sentence with a full-width colon into the content field. The
        // shownName text is not set here.
        shownContent.text = talkingPersonName + "：" + talkingContent[i];
    }

    public void ShowVoidContent()
    {
        shownContent.text = string.Empty;
        shownName.text = string.Empty;
    }
    /// <summary>
    /// 重复说话协程
    /// </summary>
    /// <param name="id">ID.</param>
    public IEnumerator RepeatSpeaking(int id)
    {
        // Reloads the entry every 5 seconds while repeating is on, which also resets sentenceCount
        // to 0.
        while (startShownRepeating)
        {
            LoadContentFromTalkingData(id);
            yield return new WaitForSeconds(5);
        }
        startShownRepeating = false;
    }
    public void ShowRepeatSpeaking(int id)
    {
        startShownRepeating = true;
        LoadContentFromTalkingData(id);
        talkingType = TalkingType.repeating;
    }
    public void ShowStreamingSpeaking(int id)
    {
        startShownStreaming = true;
        LoadContentFromTalkingData(id);
        talkingType = TalkingType.streaming;
    }
}
