/*
 * Shows one case's content, time and location in three UI Text fields, fading them in one after
 * another and then out again. LoadContentFromCaseData copies a LocalData record into the public
 * strings and calls ShowCaseContent, which sets the texts and raises isShownContent. FixedUpdate
 * counts fixed steps while that flag is up: it fades content in at once, time from step 40 and
 * location after step 80. Clearing the flag fades all three out and resets the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseUI : MonoBehaviour {

	private CaseData data;

	//案件的基本数据
	public string caseContent;
	public string caseTime;
	public string caseLocation;
	
	public Text content;
	public Text time;
	public Text Location;
	
	
	public bool isShownContent;//用来判断是否进入游戏界面
	
	public int frameControl;//用来控制frame变化
	
	// Use this for initialization
	void Start () {
		frameControl = 0;
		
		// Two seconds after Start, debug loads case 3001 through the normal load path.
		Invoke("debug",2f);
		
		Debug.Log ("CONTENTALPHA:" + content.color.a);
	}
	
	void FixedUpdate () {
		if (this.isShownContent) {
			
			frameControl ++;
			
			content.CrossFadeAlpha(1f,0.3f,true);
			
			if (frameControl >= 40) {
				
				time.CrossFadeAlpha(1f,0.3f,true);
				
				if (frameControl > 80) {
					
					Location.CrossFadeAlpha(1f,0.3f,true);
					
					// Scheduled once, on the first step past 80, to hide the panel 5 s later.
					if (frameControl == 81)
						Invoke("donotShowCaseContent",5f);
				}
			}
		}
		else {
			
			// Resetting here lets the next show restart the staggered fade from step 0.
			frameControl = 0;
			
			content.CrossFadeAlpha(0f,0.3f,true);
			time.CrossFadeAlpha(0f,0.3f,true);
			Location.CrossFadeAlpha(0f,0.3f,true);
		}
	}
	
	//从本地数据读取数据并赋值
	public void LoadContentFromCaseData(int id){
		// The id is used directly as the key into LocalData.CaseDataArray.
		this.data = LocalData.CaseDataArray[id];
		
		caseContent = this.data.actionContent;
		caseTime = this.data.actionTime;
		caseLocation = this.data.actionLocation;
		
		ShowCaseContent();
	}
	
	public void ShowCaseContent(){
		this.isShownContent = true;
		this.content.text = caseContent;
		this.time.text = caseTime;
		this.Location.text = caseLocation;
	}
	
	public void donotShowCaseContent(){
		this.isShownContent = false;
	}
	
	//测试语句
	public void debug(){
		LoadContentFromCaseData(3001);
	}
}
