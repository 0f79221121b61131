/*
 * Runs a two-phase gaze interaction. Before the first animation ends, gazing shows the icon or
 * text, and clicking plays the animation, whose talking events hide the prompt and play the sound.
 * EndTalking sets first_anim_finish and enables the RayCollider sibling. After that, a click fires
 * the player's anim_01 trigger and plays down_01 0.25 s later; EndSecondAnim then loads the next
 * scene.
 */
using UnityEngine;

public class Talking_JiuGuan_JiuGui : TiShiManagerBase
{
    /// <summary>
    /// 第一次动画是否播放结束
    /// </summary>
    private bool first_anim_finish;

    /// <summary>
    /// 眼睛碰撞球
    /// </summary>
    private GameObject eyeTrigger;

    private Animator player_anim;

    private bool showOneTime;

    private bool showImage = true;
    void Start()
    {
        base.Start();
        eyeTrigger = transform.parent.FindChild("RayCollider").gameObject;
        eyeTrigger.SetActive(false);
        player_anim = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }
    public override void OnRayIn()
    {
        if(first_anim_finish)
        {
            // showOneTime stays set after the second-phase click, so gazing no longer re-enables
            // the collider.
            if (!showOneTime)
            {
                eyeTrigger.SetActive(true);
            }
            return;
        }

        if (showImage)
            ShowIconOrText(true);
    }

    public override void OnRayOut()
    {
        ShowIcon(false);

        eyeTrigger.SetActive(false);
    }

    public override void OnRayClick()
    {
        // Blocks the prompt from reappearing on gaze until EndTalking resets it.
        showImage = false;
        ShowIcon(false);

        if (!first_anim_finish)
            PlayAnimation();
        else
        {
            player_anim.SetTrigger("anim_01");
            Invoke("PlayerJiuGuiAnim", 0.25f);
            showOneTime = true;
        }
               
    }

    void PlayerJiuGuiAnim()
    {
        PlayAnimationByName("down_01");
    }


    public override void StartTalking()
    {
        ShowIconOrText(false);

        PlaySound();
    }

    public override void EndTalking()
    {
        OnClick = false;
        showImage = true;
        ShowText(false);

        eyeTrigger.SetActive(true);

        first_anim_finish = true;
    }

    public override void StartSecondAnim()
    {
        eyeTrigger.SetActive(false);
    }

    public override void EndSecondAnim()
    {
        GameSceneManager.GetInstance().GoToNextScene();


    }

}
