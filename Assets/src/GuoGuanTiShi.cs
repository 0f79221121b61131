/*
 * A level-exit marker. Its "TiShiPanel" child faces Target, the main camera by default, every
 * frame, and it is shown on ray hover when the camera is within changeSceneDistance. A click in
 * range asks for the next scene once, unless the player ship exists with Hp of 0 or less.
 */
using UnityEngine;

public class GuoGuanTiShi : KeyCodeBase
{
    public GameObject Target;

    private bool hasClicked = false;
    private Transform _tishiPanel;
	private float changeSceneDistance = 40;
    void Awake()
    {
       

    }
	void Start () {
        _tishiPanel = transform.FindChild("TiShiPanel");
        ShowPanel(false);
		// Scene data GameState 0 sets the range to 10 and 1 sets it to 70. Any other value keeps
		// the default of 40.
		if(GameSceneManager.GetInstance().GetSceneIdData(-1).GameState==0)
		{
			changeSceneDistance=10;
		}else if(GameSceneManager.GetInstance().GetSceneIdData(-1).GameState==1)
		{
			changeSceneDistance=70;
		}
        if (null == Target)
        {
            Target = Camera.main.gameObject;
        }
	}


    void Update()
    {
		if(Target!=null){
		_tishiPanel.LookAt(Target.transform, Vector3.up);
		}
    }
	void OnDestroy(){
	}
	public void RayIn()
    {

		// Distance is measured to Camera.main, not to Target.
		if (Vector3.Distance(transform.position,Camera.main.transform.position)< changeSceneDistance)
		{
			ShowPanel(true);			
		}
    }
    public void RayOut()
    {
        ShowPanel(false);
    }
    public void RayClick()
    {
		if (Vector3.Distance(transform.position,Camera.main.transform.position)< changeSceneDistance)
		{
			if (StateManager.instance.myship != null)
			{
				// hasClicked stops repeated clicks from requesting more than one scene change.
				if (StateManager.instance.myship.GetComponent<PlayerBattle_ship>().Hp > 0 && !hasClicked)
				{
					GameSceneManager.GetInstance().GoToNextScene();
					
					hasClicked = true;
					if(StateManager.instance.myship != null)
					{
						StateManager.instance.myship.GetComponent<BoxCollider>().enabled = false;
					}
					
				}

			}else
			{
				if (!hasClicked)
				{
					GameSceneManager.GetInstance().GoToNextScene();
					
					hasClicked = true;
				}
			}
				
		}
  
    }

    void ShowPanel(bool show = false)
    {
        // Unity's implicit bool treats a missing child as false, so ShowPanel then does nothing.
        if (_tishiPanel)
        {
            _tishiPanel.gameObject.SetActive(show);
        }
    }
}
