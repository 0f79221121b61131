using UnityEngine;

public class SceneIdData  {
	
	public int id;		//关卡编号	
	public string SceneName;	//关卡名称
	public int GameState;	//玩法类型	1.射击2.战斗3.对话4.寻宝
	public string SceneShowIndex;	//关卡的顺序显示
	public int PassType;	//通关条件	0(炮弹数量) 1(怪物数量)    
	public string Seamans;	// 玩法内容	*射击（海盗数量|子弹数量）*战斗（敌船|初始奖励|周期奖励|炮弹）对话（剧情对话索引） 寻宝（物品索引）
	
	public int PassItemID;	//胜利条件	通关需要的物品id
	public int PassItemType; //胜利条件物品类型	1.水晶2.道具3.装备 
	
	public string ScencReward;	//通关奖励	索引（物品|装备）
	public string ScencEquit;	//战斗关卡的装备
	public string ImageName;	//场景图片	 射击图|战斗背景|初始语句|通关语句|寻宝图
	public string Pos;	// 位置坐标 交任务|战斗|射击等
	public string SoundName;	//关卡进入后的语音
	
	public int PreToEnd;	//关卡音频允许播放
	//1:允许在game界面播放end界面音频,当前关卡音频没播完时切换到end的音频
	//0:不允许
	public int Countdown;
	
	public int HasTeach;	//是否包含新手教程
	
	public string TeachContentEng;	//新手教程string内容 - 英文
	public string TeachContentChs;	//新手教程string内容 - 中文
	

	#region 
	/// <summary>
	/// Only the value 1 counts as true; 0 or any other value means false.
	/// </summary>
	public bool CheckPlayPreSoundToEnd(){
		return this.PreToEnd==1;
	}
	//check是否有新手教程该关卡
	public bool CheckHasTeach(){
		return this.HasTeach==1;
	}
	#endregion
}
