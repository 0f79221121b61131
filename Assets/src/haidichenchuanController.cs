/*
 * Runs a scene sequence: once both kulou NPCs have been talked to, the monster is shown after the
 * length of the current one-shot sound. Animation events call ReloadTextAndSound and ReloadText,
 * which pass their parameters on to the Talking_haidichenchuan on the TiShi child. Start hides the
 * monster and looks up the NPC components that Update polls every frame.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Chat;

public class haidichenchuanController : MonoBehaviour
{
    public GameObject Kulou_01;
    public GameObject Kulou_02;
    public GameObject monster;

    public GameObject Hero_JK;

    private Chat_NPC kulou_01_Chat;
    private Chat_NPC kulou_02_Chat;
    private kulouTalked kulouTalked01;
    private kulouTalked kulouTalked02;
    private bool startAnim;

    Talking_haidichenchuan manager;
    // Use this for initialization
    void Start()
    {
        startAnim = false;
        monster.SetActive(false);
        kulou_01_Chat = Kulou_01.GetComponent<Assets.Scripts.Chat.Chat_NPC>();
        kulou_02_Chat = Kulou_02.GetComponent<Assets.Scripts.Chat.Chat_NPC>();
        kulouTalked01 = Kulou_01.transform.FindChild("TiShi 1").GetComponent<kulouTalked>();
        kulouTalked02 = Kulou_02.transform.FindChild("TiShi 1").GetComponent<kulouTalked>();
        manager = transform.FindChild("TiShi").GetComponent<Talking_haidichenchuan>();
    }

    // Update is called once per frame
    void Update()
    {
        // HasTalk is called every frame while the Chat_NPC flag stays set.
        if(kulou_01_Chat.hadUseTalking)
        {
            kulouTalked01.HasTalk();
        }

        if(kulou_02_Chat.hadUseTalking)
        {
            kulouTalked02.HasTalk();
        }
        
        if(kulouTalked01.hasTalked == true && kulouTalked02.hasTalked == true)
        {
            startAnim = true;
        }

        // startAnim is never cleared, so OpenMonster is started again on every later frame, and
        // each run activates the same monster.
        if(startAnim)
        {
            StartCoroutine("OpenMonster");
        }
    }

    public void GoToNextScene()
    {
        GameSceneManager.GetInstance().GoToNextScene();
    }

    public IEnumerator OpenMonster()
    {

		yield return new WaitForSeconds(AudioEffectManager.Instance.GetCurrentOnceSoundLength());
        monster.SetActive(true);
    }

	public void JKLand()
	{
		Hero_JK.GetComponent<Animator>().SetTrigger("Land");
	}

    public void ReloadTextAndSound(AnimationEvent animationEvent)
    {
        // floatParameter is used as the display time in seconds and intParameter as the section
        // id, as set on the animation event.
        float _time = animationEvent.floatParameter;
        int _sectionId = animationEvent.intParameter;
        if(manager != null)
        {
            manager.ReloadTextAndSound(_sectionId, _time);
        }
    }

    public void ReloadText(float _time)
    {
        if(manager != null)
        {
            manager.ReloadText(_time);
        }
    }

    public void MyAnimationEventHandler(AnimationEvent animationEvent)
    {
        string _stringName = animationEvent.stringParameter;
        float _time = animationEvent.floatParameter;
        int _sectionId = animationEvent.intParameter;
    }
}
