/*
 * Handles gaze interaction for a talkable object. Hovering shows the icon unless a click is in
 * progress, and a click dispatches on Type to one of three talk styles built from TiShiManagerBase
 * helpers. NoAnimOneWord plays sound and restores the icon after the sound length plus 0.1
 * seconds. Sequential talking sets DialogueMode and OnClick, and StopTalkingInSequencely clears
 * both after stopping coroutines and sound.
 */
using UnityEngine;


public class LookTalkingNormal : TiShiManagerBase {
    public override void OnRayIn()
    {
		if(!OnClick){
			ShowIcon(true);
		}
	}

	public override void OnRayClick(){
		// UnDefined, and any Type not listed here, does nothing.
		if(Type == TalkType.UnDefined){
			return;
		}else if(Type == TalkType.NoAnimOneWord){
			On_NoAnimOneWord();
		}else if(Type == TalkType.OneAnimLoopWord){
			PlayAnimation();
		}else if(Type == TalkType.PlayAnimByTime_OnlyOneTime)
		{
			On_PlayAnimByTime_OnlyOneTime();
		}
	}

	void On_PlayAnimByTime_OnlyOneTime(){
		InitCurrentTalkingData();
		PlaySound();
		PlayAnimation();
		StartByGetAnimatorStateToShow = true;
	}

	void On_NoAnimOneWord(){
		ShowIconOrText(false);
		StopSound();
		PlaySound();
		// The delay is read after PlaySound, so it is the length of the sound just started.
		Invoke("Close_NoAnimOneWord",AudioEffectManager.Instance.GetCurrentOnceSoundLength()+0.1f);
	}

	void Close_NoAnimOneWord(){
		ShowIconOrText(true);
		StopSound();
		OnClick = false;
	}

	public override void StartTalking(){
		ShowIconOrText (false);
		PlaySound();
	}
	
	public override void EndTalking(){
		OnClick = false;
		ShowIconOrText(true);
		ResetTextAddListIndex(true);
	}
	
	public void StartTalkingSequencely(){
		InitCurrentTalkingData();
		PlaySound ();
		PlayAnimation ();
		DialogueMode = true;
		OnClick = true;
	}
	
	
	public void StopTalkingInSequencely(){
		StopAllCoroutines ();
		StopSound ();
		CancelUnfinishedTalking ();
		HideIconAndText(true);
		DialogueMode = false;
		OnClick = false;

	}
    
}
