/*
 * Holds one line of dialogue and returns its text for display, optionally with the actor's name on
 * its own line above the sentence.
 */
using UnityEngine;

public class TalkingData {
	
	public int sceneId;
	public int sectionId;
	public int sentenceId;
	public string actorName;
	public string sentenceContent;
	public string audioRes;
	public string initAnim;
	public string changeAnim;
	public int useMake;
	public int language;


	#region
	//获取文本和名字的连接字符串
	public string GetNameAndWordString(bool addName = false){
		//对话中需要角色名称
		if (addName) {
			// For example, actor "A" and sentence "Hi" give "A\nHi".
			return this.actorName+"\n"+this.sentenceContent;
		}
		//对话中不需要角色名称
		return this.sentenceContent;
	}
	/// <summary>
	/// Only the value 1 counts as true.
	/// </summary>
	public bool GetIsUseMake(){
		return useMake==1;
	}
	#endregion
}
