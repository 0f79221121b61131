/*
 * Shows the equipment points at start, then watches UIManager's step counter and, at step 4 with
 * changeequit_finish still 0, opens the portal and hides the points.
 */
#pragma warning disable 219
using UnityEngine;

/// <summary>
/// 机长室UI及换装服务类
/// </summary>
public class UpgradeLevelTalkingAndWarshipManager : MonoBehaviour
{
	//单例
	public static UpgradeLevelTalkingAndWarshipManager instance;

	public int currentTextCount;//当前对話計數

	public GameObject Portal;   //演習區傳送門

	///<summary>放到awake() static方法 赋值操作</summary>
	private void Awake()
	{
		instance = this;
	}

	///<summary>初始化换装数据 执行顺序：awake()->start(),Awake方法不受组件影响,即使false时,依然进入到Awake方法,但不执行update方法</summary>
	void Start()
	{
		UIManager.instance.OpenCE_point(0); //打开机长室 互动换装 入口点位
	}

	///<summary>對應每個對話 流程模式</summary>
	void FixedUpdate()
	{
		// FixedUpdate repeats this every physics step, so the step-4 action runs again for as long
		// as its conditions hold.
		if (TalkingUI.instance.startShownStreaming || UIManager.instance.currentEquipPoint != 0)
		{
			switch (UIManager.instance.currentEquipPoint)
			{
				case 0:
					break;
				case 1:
					break;
				case 2:
					break;
				case 3:
					break;
				case 4:
					if (PlayerPrefs.GetInt("changeequit_finish") == 0)
					{
						Portal.SetActive(true);

						UIManager.instance.CloseCE_point();
					}
					break;
				default:
					break;
			}
		}
	}
}
