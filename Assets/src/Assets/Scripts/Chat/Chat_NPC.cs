/*
 * Supplies the hooks that ChatBase calls for an NPC. Hover shows the prompt and sets
 * StaticManager.LookAvatarOrEyes, but only within talkDistance of the main camera, and a click
 * plays the next line. For a OneByOne_NeedClick JiuGuan_JiuGui NPC, OneByOneClick arms the
 * RayCollider child after each line. A click after all lines have ended then runs a coroutine that
 * ends in the next scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.Chat
{
    /// <summary>
    /// The hooks are empty, so a subclass overrides only the ones it needs.
    /// </summary>
    abstract public class ExtensionChat : MonoBehaviour
    {
        virtual public void OnRayIn()
        {

        }

        virtual public void OnRayOut()
        {

        }

        virtual public void OnRayClick()
        {

        }

        virtual public void OneByOneClick()
        {

        }
    }

    [System.Serializable]
    public class Chat_NPC : ChatBase
    {
        private GameObject eyeTrigger;
        private Animator player_anim;

        // Use this for initialization
        void Start()
        {
            // Unity calls this Start instead of ChatBase's, so base.Start must stay to run the
            // setup.
            base.Start();
        }

        public override void OnRayIn()
        {
            if (Vector3.Distance(transform.position, Camera.main.transform.position) < talkDistance)
            {
                CheckShowIcon();
                StaticManager.LookAvatarOrEyes = true;
            }
        }

        public override void OnRayOut()
        {
            ShowIcon(false);
            StaticManager.LookAvatarOrEyes = false;
        }

        public override void OnRayClick()
        {
            if (Vector3.Distance(transform.position, Camera.main.transform.position) < talkDistance)
            {
                this.hadUseTalking = true;
                StaticManager.LookAvatarOrEyes = false;
                if (ChatType == ChatType.OneByOne_NeedClick && SpecialChatType == SpecialChatType.JiuGuan_JiuGui)
                {
                    // AllChatEnd is true only right after the last line; OnClick stays set, so no
                    // click or icon change interrupts the sequence.
                    if (AllChatEnd)
                    {
                        OnClick = true;
                        StartCoroutine("JiuGuan_JiuGui");
                    }
                    else
                    {
                        ShowTextAndPlaySoundAndPlayAnim();
                    }
                }
                else
                {
                    ShowTextAndPlaySoundAndPlayAnim();
                }
            }
            else
            {
                OnClick = false;
            }
        }

        public bool GetOnClick()
        {
            return OnClick;
        }

        public override void OneByOneClick()
        {
            if (ChatType == ChatType.OneByOne_NeedClick && SpecialChatType == SpecialChatType.JiuGuan_JiuGui)
            {
                // eyeTrigger and player_anim are assigned only here, and the coroutine relies on
                // them.
                eyeTrigger = transform.FindChild("RayCollider").gameObject;
                eyeTrigger.SetActive(true);

                player_anim = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
            }
        }

        IEnumerator JiuGuan_JiuGui()
        {
            eyeTrigger.SetActive(false);
            player_anim.SetTrigger("anim_01");

            AudioEffectManager.Instance.SetOnceSound("Hit_GunButt_PistolWhip2");
            AudioEffectManager.Instance.PlayOnceSound();
            yield return new WaitForSeconds(0.25f);
            // Waits for the down_01 clip plus one second; a 1.5 s clip gives 2.5 s.
            float delay = GetAnimationClipTimeByName("down_01") + 1f;
            PlayAnimationByName("down_01");
            yield return new WaitForSeconds(delay);

            GameSceneManager.GetInstance().GoToNextScene();
        }

    }
}
