/*
 * One second after start, loads this scene's teach text from GameSceneManager, splits it on '|'
 * for the current language, and shows the first entry in MenuController's teach mode, with
 * imagePath when hasImage is set. Outside CaptianRoom_01, teach mode ends by itself after 2
 * seconds. In any scene, Update lets a button or a mouse click leave it, and Boarding_01 uses a
 * different joystick button.
 */
using UnityEngine;


public class KaichangTeach : MonoBehaviour {
	public bool hasImage;
	public string imagePath;

	private bool isStartTeach;
	[HideInInspector]
	public string[] TalkingStrings;
	
	private int _teachCount;
	// Use this for initialization
	void Start () {
		Invoke("StartTeach",1);
	}

	public void CapTeach(){

		
	}

	public void StartTeach(){
		SceneIdData data = GameSceneManager.GetInstance().GetSceneIdData (-1);
		// TalkingStrings is only assigned for CNS and English; for any other language it keeps its
		// previous value.
		if (StateManager.instance.language == Language.CNS) {
			TalkingStrings = data.TeachContentChs.Split('|');
		}else if(StateManager.instance.language == Language.English){
			TalkingStrings = data.TeachContentEng.Split('|');
		}
		
		if(data.CheckHasTeach()){
			
			if(hasImage){
				MenuController.instance.ChangeGameModeToTeach(TalkingStrings[_teachCount],imagePath);
				_teachCount++;
			}else{
				MenuController.instance.ChangeGameModeToTeach(TalkingStrings[_teachCount],null);
				_teachCount++;
			}
		}
		
		if (Application.loadedLevelName != "CaptianRoom_01") {
			Invoke("EndTeach",2f);
		}
	}

	void Update()
	{
		if(MenuController.instance.IsTeachState()){
			if(Application.loadedLevelName == "Boarding_01"){
				// GetKey is true on every held frame, while GetMouseButtonDown is true only on the
				// press frame.
				if(Input.GetKey(KeyCode.Joystick1Button5)|| Input.GetMouseButtonDown(0))
				{
					MenuController.instance.ReviveGameMode();
				}
			}else{
				if(Input.GetKey(KeyCode.Joystick1Button0)|| Input.GetMouseButtonDown(0))
				{
					MenuController.instance.ReviveGameMode();
				}
			}
		}
	}

	void EndTeach(){
		// ReviveGameMode runs only if the mode is still Teach, for example when the player has not
		// already left it through Update.
		if (MenuController.instance._currentGameMode == GameMode.Teach) {
			MenuController.instance.ReviveGameMode();
		} 
	}

	}
