/*
 * Drives one NPC's dialogue: it loads the lines for SectionId, shows a prompt object (Tishitubiao,
 * or the TiShi_Canvas text), and plays each line's clip and animator trigger. After a timed wait
 * it advances according to ChatType. A click stops other NPCs' chats through a message sent
 * upward, and OnClick blocks further clicks until the lines end. Chat_Group, in the same file,
 * runs its child NPCs one after another: it calls ChangeAutoChat on one member, and that member
 * calls ChangeToNextChat on its parent when its lines end. A click interrupts the whole group,
 * which restarts once the player has left and every member reports CycleEnd.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Assets.Scripts.Chat
{
    /// <summary>
    /// Subclasses fill in the ExtensionChat hooks; this class calls OnRayIn, OnRayOut and
    /// OnRayClick from its ray handlers and OneByOneClick from AudioClipEndHandle.
    /// </summary>
    public class ChatBase : ExtensionChat
    {
        public string DonotUseChatInitAnim;//如果不说话，初始化的动画

        /// <summary>
        /// Chat_Group.Awake sets this for every Chat_NPC beneath it; group members ignore
        /// StopChatBecauseOtherStartChat and report their end to the parent Chat_Group.
        /// </summary>
        [HideInInspector]
        public bool inGroup;
        public bool hadUseTalking = false;

        [Header("Chat Setting")]
        public bool UseChat = true;//注意这个属性！！
        public bool ShowCanvas = true;/*如果UseChat不用，ShowCanvas为true，显示canvas，传入dofunction参数
                                        如果ShowCanvas为false，则隐藏canvas*/

        public bool UseStopAllChat = true;
        public GameObject Target; //规定看向的目标 
        public string TargetTag;
        public int SectionId;
        public bool AddActorName;//只有true并且Actor字段不为空的时候才加上名字	
        public ChatType ChatType;
        public SpecialChatType SpecialChatType;
        /// <summary>
        /// Seconds the Tishitubiao object must stay shown before its animator gets the "talk"
        /// trigger; lookTimer counts this in Update.
        /// </summary>
        public float ShowLetterDelayTime = 0.5f;
        /// <summary>
        /// RayClick ignores clicks when the main camera is this far away or further.
        /// </summary>
        protected float talkDistance = 10;

        private Transform _tiShiCanvas;
        private Transform _tishitubiao;
        private Animator _tishitubiaoAnimator;
        private ImageMatchText _imt;
        private Animator _animator;
        private AudioSource _audioSource;

        private bool _openVolume = false;//打开声音
        /// <summary>
        /// Lines for SectionId; ChatIndex points into this list, and _currenTalkingData is the
        /// entry at that index, with its text and clip already loaded.
        /// </summary>
        private List<TalkingData> _talkingDataList;
        private TalkingData _currenTalkingData = null;

        /// <summary>
        /// Taken from the first line's initAnim only, and fired again by InitAnimation whenever a
        /// chat is stopped.
        /// </summary>
        private string _initAnim;

        /// <summary>
        /// True from a click until the lines end or the chat is stopped; while it is true,
        /// CheckShowIcon changes nothing and RayClick ignores clicks.
        /// </summary>
        protected bool OnClick = false;
        /// <summary>
        /// ChangeAutoChat clears this; it is set again when the lines run out or the chat is
        /// interrupted, and Chat_Group polls it through CheckSyscleEnd.
        /// </summary>
        protected bool CycleEnd = true;
        private int ChatIndex = 0;
        /// <summary>
        /// ResetCurrentTalkingData sets this only on the advance that steps past the last line; the
        /// next advance clears it again.
        /// </summary>
        protected bool AllChatEnd = false;
        /// <summary>
        /// Makes Update call HandleAudioOrAnimationFinishAction every frame until that method
        /// schedules the end of the current line.
        /// </summary>
        private bool ChangeAnimation = false;
        private bool AutoChat = false;
        private bool Interrupt = false;//中断群体聊天，直接进入下一个对话状态，防止因为暂时逻辑太多而出错
        private bool _inCollider = false;
        /// <summary>
        /// Read only for SpecialChatType.JiuGuan_JiuGui, where CheckShowIcon hides everything once
        /// a click has happened.
        /// </summary>
        private bool _hadChat = false;//第一次聊天不会有感叹号
        public bool inCollider
        {
            get { return _inCollider; }
            set
            {
                // Chat_Group sets this on trigger enter and exit; the icon is re-evaluated only
                // while the ray rests on this NPC.
                _inCollider = value;
                if (IsRayIn)
                {
                    CheckShowIcon();
                }
            }
        }
        /// <summary>
        /// ShowIcon(true) sets this, and Update clears it once the talk trigger has fired.
        /// </summary>
        private bool isLooking = false;//是否在"看着"玩家
        private float lookTimer = 0;

        private bool IsRayIn = false;//射线是否检测到了NPC，这个是用作显示隐藏感叹号的判断，不能用isMouseIn，因为没有的时候鼠标也是在屏幕中。

        void Awake()
        {
            AutoChat = false;
            OnClick = false;
            ChatIndex = 0;
            AllChatEnd = false;
            CycleEnd = true;
            Interrupt = false;

            // The prompt prefab is loaded only when no TiShi 1 child exists, and is lifted by the
            // BoxCollider's height, so the NPC needs a BoxCollider.
            if (!transform.FindChild("TiShi 1"))
            {
                GameObject tishi1 = Instantiate(Resources.Load("Prefabs/TiShi/TiShi 1")) as GameObject;
                if (tishi1 != null)
                {
                    tishi1.name = "TiShi 1";
                    tishi1.transform.parent = transform;
                    tishi1.transform.position = transform.position + new Vector3(0, GetComponent<BoxCollider>().size.y, 0);
                }
            }

            // Start and Update use the AudioSource without a check, so one is added here before
            // Start runs.
            if (!GetComponent<AudioSource>())
            {
                gameObject.AddComponent<AudioSource>();
            }
        }

        public void Start()
        {
            // These paths expect the layout of the TiShi 1 prefab; both children start hidden and
            // appear only through ShowIcon and ShowText.
            _tiShiCanvas = transform.FindChild("TiShi 1/TiShi_Canvas");
            _tishitubiao = transform.FindChild("TiShi 1/Tishitubiao");
            _tishitubiaoAnimator = _tishitubiao.GetComponent<Animator>();
            _tiShiCanvas.gameObject.SetActive(false);
            _tishitubiao.gameObject.SetActive(false);
            _imt = _tiShiCanvas.GetComponent<ImageMatchText>();
            _animator = transform.GetComponent<Animator>();
            _audioSource = transform.GetComponent<AudioSource>();

            // Without a Target the prompt turns toward the main camera.
            if (null == Target)
            {
                Target = Camera.main.gameObject;
            }
            // UseChat NPCs start with everything hidden and wait for the ray. ShowCanvas NPCs show
            // the first line's text at once, because ShowIcon returns early when UseChat is false.
            // All others hide both and only fire DonotUseChatInitAnim.
            if (UseChat)
            {
                AvatarChatListInit();
                HideIconAndText();
                InitAnimation();
            }
            else if (ShowCanvas)
            {
                AvatarChatListInit();
                ShowIconOrText(false);
                InitAnimation();
            }
            else
            {
                HideIconAndText();
                PlayAnimationByName(DonotUseChatInitAnim);
            }

            // Volume is switched between 1 and 0 by IsPlayOnceAudio; Update repeats this every
            // frame, so a change takes effect at once.
            _audioSource.volume = AudioEffectManager.Instance.IsPlayOnceAudio ? 1 : 0;
        }

        void Update()
        {
            _audioSource.volume = AudioEffectManager.Instance.IsPlayOnceAudio ? 1 : 0;

            if (Target != null)
            {
                // After LookAt the x rotation is dropped and y and z are kept, so the prompt turns
                // toward the target about the vertical axis without tilting up or down.
                _tiShiCanvas.LookAt(Target.transform, Vector3.up);
                _tiShiCanvas.rotation = Quaternion.Euler(0, _tiShiCanvas.rotation.eulerAngles.y, _tiShiCanvas.rotation.eulerAngles.z);
            }

            if (_tishitubiao != null)
            {
                _tishitubiao.LookAt(Target.transform, Vector3.up);
                _tishitubiao.rotation = Quaternion.Euler(0, _tishitubiao.rotation.eulerAngles.y, _tishitubiao.rotation.eulerAngles.z);
            }

            // Keeps polling until the animator has entered the line's state.
            if (ChangeAnimation)
            {
                HandleAudioOrAnimationFinishAction();
            }

            // A one-shot request from ChangeAutoChat, consumed on the next frame.
            if (AutoChat)
            {
                AutoChat = false;
                ShowTextAndPlaySoundAndPlayAnim();
            }
            // Example: with ShowLetterDelayTime 0.5, the trigger fires on the first frame after
            // the icon has been shown for more than half a second.
            if (isLooking)
            {
                lookTimer += Time.deltaTime;
                if (lookTimer > ShowLetterDelayTime && _tishitubiaoAnimator != null)
                {
                    isLooking = false;
                    _tishitubiaoAnimator.SetTrigger("talk");
                }
            }
        }

        /// <summary>
        /// NPC自动对话，有的时候不用看到所有主角的反应，就直接进入下一段
        /// </summary>
        /// <param name="auto"></param>
        public void ChangeAutoChat(bool auto = true)
        {
            // Clearing Interrupt lets this NPC hand over to the next group member when its lines
            // end, and clearing CycleEnd keeps the group from restarting meanwhile.
            Interrupt = false;
            AutoChat = true;
            CycleEnd = false;
        }

        public bool CheckSyscleEnd()
        {
            return CycleEnd;
        }

        /// <summary>
        /// 初始化对话数组
        /// </summary>
        private void AvatarChatListInit()
        {
            // With a null or empty result nothing is set, so _currenTalkingData stays null and
            // ShowIcon does nothing. Otherwise the first line's text and clip are loaded.
            print("GetCurrentSceneId: " + GameSceneManager.GetInstance().GetCurrentSceneId);
            _talkingDataList = TalkingManager.GetInstance().GetSectionIdData(SectionId, -1);
            if (_talkingDataList != null && _talkingDataList.Count > 0)
            {
                ChatIndex = 0;
                _currenTalkingData = _talkingDataList[ChatIndex];
                _initAnim = _currenTalkingData.initAnim;

                SetTextAndSound();
            }
        }

        protected void SetTextAndSound()
        {
            // Loads the current line without playing it: AddActorName is passed through for the
            // text, and audioRes names the clip.
            SetText(_currenTalkingData.GetNameAndWordString(AddActorName));
            SetAudipClip(_currenTalkingData.audioRes);
        }

        public void ShowTextAndPlaySoundAndPlayAnim()
        {
            // Plays the loaded line: the text is shown and the icon hidden, the clip starts if
            // there is one, changeAnim fires, and the end is timed by Update.
            ChangeAnimation = true;
            ShowIconOrText(false);
            PlayAudioClip();
            PlayAnimationByName(_currenTalkingData.changeAnim);

        }

        private void HandleAudioOrAnimationFinishAction()
        {
            float time = 0;
            // Types without animation wait only for the clip: 0.1 s plus its length, or 1 s with
            // no clip. For example, a 2.5 s clip ends the line after 2.6 s.
            if (ChatType == ChatType.NoAnim_OneByOne_Click || ChatType == ChatType.NoAnim_OneByOne_Cycle)
            {
                time = 0.1f + (_audioSource.clip == null ? 1 : _audioSource.clip.length);
                ChangeAnimation = false;
                // AudioClipEndHandle is called by name here and cancelled by name in
                // StopAllAction, so renaming it breaks both.
                Invoke("AudioClipEndHandle", time);
            }
            else
            {
                // The trigger set in ShowTextAndPlaySoundAndPlayAnim may not have taken effect
                // yet, so this waits for the named state. Then it waits 0.1 s plus the longer of
                // the state and the clip; a 3 s state with a 2 s clip gives 3.1 s.
                AnimatorStateInfo stateinfo = _animator.GetCurrentAnimatorStateInfo(0);
                print("_currenTalkingData.changeAnim: " + _currenTalkingData.changeAnim);
                if (stateinfo.IsName(_currenTalkingData.changeAnim))
                {
                    ChangeAnimation = false;
                    time = 0.1f + Mathf.Max(stateinfo.length, _audioSource.clip == null ? 0 : _audioSource.clip.length);
                    Invoke("AudioClipEndHandle", time);
                }
            }
        }

        protected void SetText(string str)
        {
            if (_imt != null && !string.IsNullOrEmpty(str))
            {
                _imt.SetText(str);
            }
        }

        protected void SetAudipClip(string str)
        {
            // An empty resource name clears the clip, so PlayAudioClip stays silent and the timing
            // treats the line as having no clip.
            if (_audioSource != null && !string.IsNullOrEmpty(str))
            {
                _audioSource.clip = AudioEffectManager.Instance.GetAudioClip(str);
            }
            else
            {
                _audioSource.clip = null;
            }
        }

        private void PlayAudioClip()
        {
            if (_audioSource.clip != null)
            {
                _audioSource.Play();
            }
        }

        private void StopAudioClip()
        {
            if (_audioSource.clip != null && _audioSource.isPlaying)
            {
                _audioSource.Stop();
            }
        }

        private void StopAllAction()
        {
            OnClick = false;
            StopAudioClip();
            HideIconAndText();
            InitAnimation();
            // Cancelling the pending AudioClipEndHandle keeps a stopped chat from advancing, or
            // handing over to a group member, later.
            CancelInvoke("AudioClipEndHandle");
        }

        void AudioClipEndHandle()
        {
            // OneByOne_Auto_StayAtLast does not wrap: after the last line the index stays on it
            // and playback stops.
            if (ChatType == ChatType.OneByOne_Auto_StayAtLast)
            {
                ResetCurrentTalkingData(false);
                if (!AllChatEnd)
                {
                    ShowTextAndPlaySoundAndPlayAnim();
                }
            }
            else
            {
                // All other types wrap to the first line, which is loaded ready for the next play.
                // Cycle types keep playing until the wrap. Click types hide the prompt, release
                // OnClick so the next click plays the next line, and call OneByOneClick.
                ResetCurrentTalkingData();
                if (ChatType == ChatType.OneByOne_Auto_Cycle || ChatType == ChatType.NoAnim_OneByOne_Cycle)
                {
                    if (!AllChatEnd)
                    {
                        ShowTextAndPlaySoundAndPlayAnim();
                    }

                }
                else if (ChatType == ChatType.OneByOne_NeedClick || ChatType == ChatType.NoAnim_OneByOne_Click)
                {
                    OnClick = false;
                    HideIconAndText();
                    OneByOneClick();
                }
            }

            // This runs once per pass through the list. For an uninterrupted group member, the
            // Chat_Group must be the direct parent transform.
            if (AllChatEnd)
            {
                CycleEnd = true;
                OnClick = false;
                HideIconAndText();
                if (inGroup && !Interrupt)
                {
                    transform.parent.GetComponent<Chat_Group>().ChangeToNextChat();
                }
                // If the ray still rests on the NPC, the icon is offered again for a new chat.
                if (IsRayIn)
                {
					CheckShowIcon();
                }
                
            }
        }

        protected bool ResetCurrentTalkingData(bool loop = true)
        {
            // Example with three lines at index 2: the index becomes 3 and AllChatEnd is true;
            // with loop it wraps to 0, without loop it stays at 2. Any other step leaves
            // AllChatEnd false.
            ChatIndex++;

            AllChatEnd = ChatIndex == _talkingDataList.Count;

            if (loop)
            {
                ChatIndex = ChatIndex % _talkingDataList.Count;
            }
            else
            {
                ChatIndex = ChatIndex == _talkingDataList.Count ? _talkingDataList.Count - 1 : ChatIndex;
            }

            // The new current line's text and clip are loaded here, so the next play needs no
            // further setup.
            _currenTalkingData = _talkingDataList[ChatIndex];
            SetTextAndSound();

            return AllChatEnd;
        }

        protected void PlayAnimationByName(string animName)
        {
            if (_animator != null && !string.IsNullOrEmpty(animName))
            {
                _animator.SetTrigger(animName);
            }
        }

        public void InitAnimation()
        {
            if (_animator != null && !string.IsNullOrEmpty(_initAnim))
            {
                _animator.SetTrigger(_initAnim);
            }
        }

        /// <summary>
        /// Shows exactly one of the two: the icon when show is true, otherwise the text canvas.
        /// </summary>
        protected void ShowIconOrText(bool show = true)
        {
            ShowIcon(show);
            ShowText(!show);
        }

        /// <summary>
        /// Called without an argument it hides both; passing false would show both.
        /// </summary>
        protected void HideIconAndText(bool show = true)
        {
            ShowIcon(!show);
            ShowText(!show);
        }

        protected void ShowText(bool show = true)
        {
            if (_tiShiCanvas != null)
            {
                _tiShiCanvas.gameObject.SetActive(show);
            }
        }

        protected void ShowIcon(bool show = true)
        {
            // Does nothing before a line is loaded or when UseChat is off. Lines whose
            // GetIsUseMake is false keep the icon hidden whatever show asks.
            if (_currenTalkingData == null || !UseChat)
            {
                return;
            }
            if (!_currenTalkingData.GetIsUseMake())
            {
                if (_tishitubiao != null)
                {
                    _tishitubiao.gameObject.SetActive(false);
                }
            }
            else
            {
                if (_tishitubiao != null)
                {
                    _tishitubiao.gameObject.SetActive(show);
                    // Showing starts the talk countdown in Update; hiding resets it and sends the
                    // animator back to idle.
                    isLooking = show;
                    if (!show)
                    {
                        lookTimer = 0;
                        _tishitubiaoAnimator.SetTrigger("idle");
                    }
                }
            }
        }

        public void CheckShowIcon()
        {
            // Ignored while a clicked chat runs. Group members show the icon only while the player
            // is inside the group trigger. Single NPCs show it, except a JiuGuan_JiuGui NPC after
            // its first click; other SpecialChatType values change nothing.
            if (!OnClick)
            {
                if (inGroup)
                {
                    if (inCollider)
                    {
                        ShowIcon();
                    }
                    else
                    {
                        ShowIcon(false);
                    }
                }
                else
                {
                    if (SpecialChatType == SpecialChatType.JiuGuan_JiuGui)
                    {
                        if (_hadChat)
                        {
                            HideIconAndText();
                        }
                        else
                        {
                            ShowIconOrText();
                        }
                    }
                    else if (SpecialChatType == SpecialChatType.None)
                    {
                        ShowIconOrText();
                    }
                }
            }
        }

        protected float GetAnimationClipTimeByName(string name)
        {
            // Looks the name up among the controller's clips and returns the first exact match's
            // length in seconds, or 0 when the name is empty or not found.
            float time = 0;
            if (!string.IsNullOrEmpty(name))
            {
                AnimationClip[] clips = _animator.runtimeAnimatorController.animationClips;
                foreach (var item in clips)
                {
                    if (!item.name.Equals(name))
                        continue;
                    time = item.length;
                    break;
                }
            }

            return time;
        }

        private void RayIn()
        {
            // IsRayIn is tracked only for UseChat NPCs; it gates the icon refresh in the
            // inCollider setter and after a chat ends.
            if (!UseChat)
            {
                return;
            }
            IsRayIn = true;
            OnRayIn();
        }

        private void RayOut()
        {
            if (!UseChat)
            {
                return;
            }
            IsRayIn = false;
            OnRayOut();
        }

        private void RayClick()
        {
            if (Vector3.Distance(transform.position, Camera.main.transform.position) >= talkDistance || !UseChat)
            {
                return;
            }

            if (OnClick)
            {
                return;
            }

            // Passes this object upward so that a receiver, if any, can tell the talking NPC
            // apart.
            transform.SendMessageUpwards("StopAllNpcChatExceptSelf", gameObject, SendMessageOptions.DontRequireReceiver);

            // OnClick is false at this point, so this sets it to true.
            OnClick = !OnClick;
            _hadChat = true;

            // An uninterrupted group member talks only while the player is inside the group
            // trigger, and it first stops the whole group; an interrupted member or a single NPC
            // talks at once.
            if (inGroup && !Interrupt)
            {
                if (inCollider)
                {
                    transform.parent.GetComponent<Chat_Group>().InterruptChat();
                    OnRayClick();
                }
            }
            else
            {
                OnRayClick();
            }
        }

        public void StopChatBecauseOtherStartChat(object parameter)
        {
            // Only a single NPC other than the sender is stopped; group members are left to
            // Chat_Group.
            if (UseStopAllChat)
            {
                GameObject go = parameter as GameObject;
                if (this.gameObject != go)
                {
                    if (!inGroup)
                    {
                        StopAllAction();
                    }
                }
            }
        }

        public void InterruptChatHnadle()
        {
            // Interrupt keeps this NPC's ending from handing over to the next member, and CycleEnd
            // lets the group's restart check count it as finished.
            Interrupt = true;
            CycleEnd = true;
            StopAllAction();
        }
    }
}


public class Chat_Group : MonoBehaviour
{
    /// <summary>
    /// Awake collects these from all descendants and flags each one inGroup.
    /// </summary>
    private Assets.Scripts.Chat.Chat_NPC[] _group;
    private int _chatIndex;
    private bool _reStart;

    void Awake()
    {
        _group = GetComponentsInChildren<Assets.Scripts.Chat.Chat_NPC>();
        foreach (var npc in _group)
        {
            npc.inGroup = true;
        }
    }

    void Start()
    {
        // The cycle begins with the first member; each later hand-over comes from
        // ChangeToNextChat.
        BeginCycleChat();
    }

    void Update()
    {
        // After a click interrupted the cycle, it begins again once the player has left the
        // trigger and every member has finished.
        if (_reStart && Array.TrueForAll(_group, npc => !npc.inCollider && npc.CheckSyscleEnd()))
        {
            _reStart = false;
            BeginCycleChat();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only objects tagged Player count, and every member gets the same value.
        if (other.gameObject.tag == "Player")
        {
            foreach (var npc in _group)
            {
                npc.inCollider = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            foreach (var npc in _group)
            {
                npc.inCollider = false;
            }
        }
    }

    private void BeginCycleChat()
    {
        _chatIndex = 0;
        if (_group.Length > 0)
        {
            _group[_chatIndex].ChangeAutoChat();
        }
    }

    public void InterruptChat()
    {
        foreach (var npc in _group)
        {
            // Stops every member, the clicked one included; the restart then follows from Update.
            npc.InterruptChatHnadle();
        }
        _reStart = true;
    }

    public void ChangeToNextChat()
    {
        // Wraps around; with three members, index 2 goes back to 0.
        _chatIndex = (_chatIndex + 1) % _group.Length;
        _group[_chatIndex].ChangeAutoChat();
    }
}
