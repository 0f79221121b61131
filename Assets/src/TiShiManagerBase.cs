/*
 * Base behaviour for a prompt object that pairs a child icon and a child text canvas with a parent
 * Animator, the sound player and one section's dialogue entries, which are loaded at Start.
 * Subclasses react to ray and trigger events through the virtual hooks and drive playback with
 * PlaySound, PlayAnimation and the index helpers, all of which share _listIndex and
 * _currenTalkingData. While StartByGetAnimatorStateToShow or DialogueMode is set, Update waits for
 * the Animator to enter the current entry's change state, then schedules the step to the next
 * entry after the longer of the clip and the sound.
 */
using UnityEngine;
using System.Collections.Generic;


public class TiShiManagerBase : MonoBehaviour
{
    /// <summary>
    ///视角目标
    /// </summary>
    public Transform Target;
    /// <summary>
    /// 以此id为准，不同，在触发时依此id获取台词
    /// </summary>
    public int SectionId;

    /// <summary>
    /// 自己的动画组件
    /// </summary>
    private Animator _animator;

    private Animation _animation;
    /// <summary>
    /// 紧急添加显示《角色名字》
    /// </summary>
    public bool AddActorName;
    /// <summary>
    /// 是否是trigger，不是则采用OnMouseEnter OnMouseExit OnMouseDown
    /// </summary>
    [HideInInspector]
    public bool IsTrigger = false;

    public TalkType Type = TalkType.false_type;

    private Transform _tiShiCanvas;
    private Transform _tiShiIcon;
    private ImageMatchText _imt;

    //对话信息列表
    private List<TalkingData> _talkingDataList;
    private Collider _collider;
    //初始当前文字为词条第一条
    private int _listIndex;
    /// <summary>
    /// 当前的对话
    /// </summary>
    private TalkingData _currenTalkingData;
    /// <summary>
    /// 动画长度
    /// </summary>
    private AnimatorStateInfo _animatorStateInfo;
    /// <summary>
    /// 初始动作
    /// </summary>
    private string _initAnim = string.Empty;

    protected bool OnClick;
    protected bool StartByGetAnimatorStateToShow = false;
    /// <summary>
    /// Lets Update schedule the next-entry step only once per entry; it is cleared when the step is
    /// scheduled, and set again when the next entry starts playing or by InitCurrentTalkingData.
    /// </summary>
    private bool IsContinue = true;

    protected bool DialogueMode = false;

    public void Start()
    {

        // The TiShi_Canvas child and a Collider on this object are required because both are used
        // right away; TiShi_Icon may be absent, since ShowIcon checks it for null.
        _tiShiCanvas = transform.FindChild("TiShi_Canvas");
        _tiShiIcon = transform.FindChild("TiShi_Icon");
        _animator = GetComponentInParent<Animator>();
        _animation = GetComponentInParent<Animation>();
        _imt = _tiShiCanvas.GetComponent<ImageMatchText>();
        _collider = GetComponent<Collider>();
        _collider.isTrigger = IsTrigger;

        // DataInit must run before InitAnimation because it supplies _initAnim from the first
        // entry.
        DataInit();

        HideIconAndText();

        InitAnimation();
    }

    void Update()
    {
        if (Target != null)
        {
            _tiShiCanvas.LookAt(Target, Vector3.up);
        }

        if (StartByGetAnimatorStateToShow)
        {
            _animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if (_animatorStateInfo.IsName(_currenTalkingData.changeAnim) && IsContinue)
            {
                IsContinue = false;
                ShowIconOrText(false);
                // The wait is 0.1 s longer than the longer of the state's clip and the current
                // one-shot sound; for example, a 2 s clip with 3.5 s of audio gives 3.6 s.
                float _time = 0.1f + Mathf.Max(_animatorStateInfo.length, AudioEffectManager.Instance.GetCurrentOnceSoundLength());
                Invoke("ChangeToNextTalkingData", _time);
            }
        }
        // Uses the same wait as above but hands off to ChangeToNextDialogueData, which leaves
        // everything hidden at the end instead of showing the icon again.
        if (DialogueMode)
        {
            _animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            if (_animatorStateInfo.IsName(_currenTalkingData.changeAnim) && IsContinue)
            {
                IsContinue = false;
                ShowIconOrText(false);
                float _time = 0.1f + Mathf.Max(_animatorStateInfo.length, AudioEffectManager.Instance.GetCurrentOnceSoundLength());
                Invoke("ChangeToNextDialogueData", _time);
            }
        }
    }

    private void ChangeToNextTalkingData()
    {
        HideIconAndText();
        // At the end the flags are cleared and the icon is shown, ready for another click, and
        // _listIndex stays at Count until InitCurrentTalkingData resets it. Otherwise the next
        // entry's sound and trigger play, and IsContinue reopens the wait in Update.
        bool _end = ResetTextAddListIndexAndCheckEnd();
        if(_end){
            StartByGetAnimatorStateToShow = false;
            OnClick = false;
            ShowIconOrText();
        }else
        {
            PlaySound();
            PlayAnimation();
            IsContinue = true;
        }
    }
    private void ChangeToNextDialogueData()
    {
        HideIconAndText();
        bool _end = ResetTextAddListIndexAndCheckEnd();
        // When the last entry is done, both icon and text stay hidden and clicking is re-armed.
        if (_end)
        {
            StartByGetAnimatorStateToShow = false;
            OnClick = false;
            HideIconAndText();
        }
        else
        {
            PlaySound();
            PlayAnimation();
            IsContinue = true;
        }
    }

    /// <summary>
    /// 数据初始化
    /// </summary>
    private void DataInit()
    {
        // A null or empty list leaves _currenTalkingData null; PlayAnimation tolerates that, but
        // PlaySound and the index helpers read the list and need it to be non-empty.
        _talkingDataList = TalkingManager.GetInstance().GetSectionIdData(SectionId);
        if (_talkingDataList != null && _talkingDataList.Count > 0)
        {
            _currenTalkingData = _talkingDataList[0];
            _initAnim = _currenTalkingData.initAnim;
        }
    }

    private void RayIn()
    {
        OnRayIn();
    }

    private void RayOut()
    {
        OnRayOut();
    }

    private void RayClick()
    {
        // OnClick latches on the first click, and later clicks are ignored until it is cleared,
        // either at the end of the entries or by OnRayOut outside dialogue mode.
        if (OnClick)
            return;
        OnClick = !OnClick;
        OnRayClick();
    }

    private void OnTriggerEnter(Collider other)
    {
        OnTriggerEnterFunc(other);
    }

    private void OnTriggerExit(Collider other)
    {
        OnTriggerExitFunc(other);
    }

    /// <summary>
    /// 开场动画初始化
    /// </summary>
    public void InitAnimation()
    {
        if (_animator == null || string.IsNullOrEmpty(_initAnim))
        {
            return;
        }
        _animator.SetTrigger(_initAnim);
    }

    protected List<TalkingData> GetTalkingDataList()
    {
        return _talkingDataList;
    }

    /// <summary>
    /// 播放一个动画
    /// 播放项目固定，固定动画枚举与触发器对于
    /// 
    /// </summary>
    protected void PlayAnimation()
    {
        // Update advances only when the Animator reaches a state whose name equals this same
        // changeAnim string.
        if (_animator == null || _currenTalkingData == null || string.IsNullOrEmpty(_currenTalkingData.changeAnim))
        {
            return;
        }
        _animator.SetTrigger(_currenTalkingData.changeAnim);
    }


    protected void PlayAnimationByName(string animName)
    {
        if (_animator == null || string.IsNullOrEmpty(animName))
        {
            return;
        }
        _animator.SetTrigger(animName);
    }
    /// <summary>
    /// 播放声音以及初始文字
    /// </summary>
    protected void PlaySound()
    {
        //播放声音以及初始文字
        StopSound();
        // The previous one-shot is stopped before the entry's name-and-words text and its audio
        // are sent out together.
        ShowTextAndPlaySound(_currenTalkingData.GetNameAndWordString(true), _currenTalkingData.audioRes);
    }
    /// <summary>
    /// 结束声音
    /// </summary>
    protected void StopSound()
    {
        AudioEffectManager.Instance.StopOnceSound();
    }
    protected void SetText(string str = null)
    {
        if(_imt != null && str != null)
            _imt.SetText(str);
    }

    protected void ShowTextAndPlaySound(string dis,string soundName)
    {
        SetText(dis);
        SetAndPlaySound(soundName);
    }
    /// <summary>
    /// 设置声音并播放
    /// </summary>
    /// <param name="soundName"></param>
    protected void SetAndPlaySound(string soundName = null)
    {
        // A null name leaves the sound system untouched; otherwise the sound is played at this
        // object's position.
        if (soundName != null)
        {
            SetSound(soundName);
            AudioEffectManager.Instance.PlayOnceSound(transform.position);
        }
    }

    protected void SetSound(string soundName = null)
    {
        if (soundName != null)
        {
            AudioEffectManager.Instance.SetOnceSound(soundName);
        }
    }
    /// <summary>
    /// 展示声音文字与显示；显示头顶图标
    /// </summary>
    /// <param name="show"></param>
    protected void ShowIconOrText(bool show = true)
    {
        // show true turns the icon on and the text off; show false does the reverse.
        ShowIcon(show);
        ShowText(!show);
    }
    /// <summary>
    /// 隐藏图标与显示文字
    /// </summary>
    /// <param name="show"></param>
    protected void HideIconAndText(bool show = true)
    {
        // With the default true, both icon and text are hidden; passing false shows both.
        ShowIcon(!show);
        ShowText(!show);
    }

    protected void ShowText(bool show = true)
    {
        if (_tiShiCanvas != null)
            _tiShiCanvas.gameObject.SetActive(show);
    }

    protected void ShowIcon(bool show = true)
    {
        if (_tiShiIcon != null)
            _tiShiIcon.gameObject.SetActive(show);
    }
    /// <summary>
    /// 重置文本index为当前角标
    /// </summary>
    /// <param name="loop">true = 循环接收表中的台词</param>
    protected void ResetTextAddListIndex(bool loop = false)
    {
        // Example with 3 entries at index 2: with loop the index becomes 3 % 3 = 0; without loop
        // it is clamped to 2, so the last entry repeats.
        _listIndex += 1;
        if (loop)
        {
            _listIndex = _listIndex % _talkingDataList.Count;
        }
        else
        {
            _listIndex = _listIndex >= (_talkingDataList.Count - 1) ? (_talkingDataList.Count - 1) : _listIndex;
        }
        _currenTalkingData = _talkingDataList[_listIndex];
    }
    //true = 播放完了
    protected bool ResetTextAddListIndexAndCheckEnd()
    {
        // Unlike ResetTextAddListIndex, the index may reach Count here; in that case the current
        // entry is kept and true is returned.
        _listIndex += 1;
        bool end = _listIndex >= _talkingDataList.Count;
        if (!end)
        {
            _currenTalkingData = _talkingDataList[_listIndex];
        }
        return end;
    }

    protected void InitCurrentTalkingData()
    {
        // Restarts at the first entry and reopens the wait in Update; this is needed before
        // replaying after an end, because _listIndex is left at Count.
        _listIndex = 0;
        _currenTalkingData = _talkingDataList[_listIndex];
        IsContinue = true;
    }

    protected void CancelUnfinishedTalking()
    {
        // Only the pending dialogue step is cancelled; OnRayOut cancels the talking one.
        CancelInvoke("ChangeToNextDialogueData");
    }

    public virtual void OnRayIn()
    {
        
    }

    public virtual void OnRayOut()
    {
        // Leaving the ray cancels a pending next-entry step and stops the animator watch; outside
        // dialogue mode it also hides icon and text and re-arms clicking.
        CancelInvoke("ChangeToNextTalkingData");
        if (!DialogueMode)
        {
            HideIconAndText();
            OnClick = false;
        }
        StartByGetAnimatorStateToShow = false;
    }

    public virtual void OnRayClick()
    {
        
    }

    public virtual void OnTriggerEnterFunc(Collider other)
    {
        
    }

    public virtual void OnTriggerExitFunc(Collider other)
    {
        
    }

    /// <summary>
    /// 在TiShiTalking(StartTalking())中可以添加对应的类型的对话，这样就不用Prefab中写动画调用了
    /// </summary>
    public virtual void StartTalking()
    {
    }

    /// <summary>
    /// 和上个函数配对使用，做关闭
    /// </summary>
    public virtual void EndTalking()
    {
    }

    public virtual void StartSecondAnim()
    {
    }

    public virtual void EndSecondAnim()
    {
        
    }

    public virtual void ReloadTextAndSound(int _secId)
    {
    }

    public virtual void ReloadText()
    {
    }

    public float GetDelayLength()
    {
        // Gives the same delay that Update computes, using the state info that Update read last.
        return 0.1f + Mathf.Max(_animatorStateInfo.length, AudioEffectManager.Instance.GetCurrentOnceSoundLength());
    }

    public bool CheckEnd()
    {
        // True only when the index sits exactly at Count, which is where
        // ResetTextAddListIndexAndCheckEnd leaves it after the last entry.
        if (_listIndex == _talkingDataList.Count)
        {
            return true;
        }
        return false;
    }
}
