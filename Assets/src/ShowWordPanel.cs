/*
 * Shows a floating text panel that turns toward Target every frame; Target is the main camera
 * unless one is assigned. The text is loaded once in Start, either from the sentence list of
 * SectionId or from a common string keyed by sentenceId. It is passed to the ImageMatchText on the
 * TiShi_Canvas child. ShowPanel toggles that canvas and, for section text only, plays the line's
 * audio or stops the one-shot sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowWordPanel : MonoBehaviour
{
    public Transform Target;
    /// <summary>
    /// 获取语句方式
    /// </summary>
    public GetStringType Type;
    /// <summary>
    /// 语句id
    /// </summary>
    public int SectionId;

    private Transform _tiShiCanvas;
    private ImageMatchText _imt;

    private List<TalkingData> _talkingDataList;

    private TalkingData _currenTalkingData;

    public bool show;

    public int sentenceId = 1001;
    void Start()
    {
        if (null == Target)
        {
            Target = Camera.main.transform;
        }
       
        _tiShiCanvas = transform.FindChild("TiShi_Canvas");

        _imt = _tiShiCanvas.GetComponent<ImageMatchText>();
        DataInit();
    
    }
    void Update()
    {

        if (Target != null)
        {

            _tiShiCanvas.LookAt(Target, Vector3.up);
        }
    }

    

    void DataInit()
    {
        if (Type == GetStringType.ByCurrentScene)
        {
            //通过语句id（SectionId）获取语句数据
            _talkingDataList = TalkingManager.GetInstance().GetSectionIdData(SectionId);
            if(null != _talkingDataList && _talkingDataList.Count >0)
            {

                // Picks the entry whose sentenceId equals SectionId. If none matches, the first
                // entry of the section is used.
                foreach(TalkingData talkingData in _talkingDataList)
                {

                    if(talkingData.sentenceId == SectionId)
                    {
                        _currenTalkingData = talkingData;
                        break;
                    }
                }
                if(_currenTalkingData == null)
                    _currenTalkingData = _talkingDataList[0];


                SetText(_currenTalkingData.sentenceContent);
            }
        }
        else if (Type == GetStringType.ByCommonString)
        {
            SetText(TalkingManager.GetInstance().GetCommonString(sentenceId));
        }
    }
    /// <summary>
    /// 设置文本
    /// </summary>
    void SetText(string str = null)
    {

        // Null or empty strings are ignored, so the previous text stays.
        if (null != _imt && !string.IsNullOrEmpty(str))
        {
            _imt.SetText(str);
        }
    }
   
    /// <summary>
    ///  用于提示墙代码注册游戏和场景显示
    /// </summary>
    public void ShowPanel(bool b = false)
    {
        // b defaults to false, so calling with no argument hides the panel.
        _tiShiCanvas.gameObject.SetActive(b);
        //播放或者卸载音频
        if(Type == GetStringType.ByCurrentScene)
        {
            if (b) //播放语音
            {

                // Audio is only played when a sentence was found in Start.
                if (_currenTalkingData != null)
                    AudioEffectManager.Instance.SetAndPlayOnceSound(_currenTalkingData.audioRes, transform.position);
            }
            else
            {

                AudioEffectManager.Instance.StopOnceSound();
            }
        }
        
    }
}
