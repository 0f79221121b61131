/*
 * Starts a dialogue when an object tagged Player enters this trigger and stops it when it leaves.
 * Entering shows the talk UI and has the TalkUI on this object reload its section and play from
 * the first line. It also starts the talk animation of a RandomAnimation on the parent, if there
 * is one. While TiShi is set, the hint object is hidden during the talk and shown again on exit.
 * The arrow is only switched on for an object whose name contains baihuzi.
 */
using UnityEngine;
/// <summary>
/// 交互剧情触发器
/// </summary>
public class TalkingTrigger : MonoBehaviour
{
    //开始对话状态的ugui物体
    public GameObject talkitemobj;
    //动画控制
    private RandomAnimation myRA;

    public bool TiShi;
    public GameObject tishiobj;
    public GameObject jiantou;

    void Start()
    {
        //获取动画对象
        myRA = transform.parent.GetComponent<RandomAnimation>();
        //强制关闭一次
        talkitemobj.SetActive(false);
        // The hint starts visible only when TiShi is set. Without a hint object, TiShi has no
        // effect.
        if (tishiobj!=null)
        {
            tishiobj.SetActive(false);
            if (TiShi)
            {
                tishiobj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 触发进入
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject.tag == "Player")
        {
            //打开对话状态的ugui物体
            talkitemobj.SetActive(true);
            ShowSpeaking();
            //开始动画
            if (myRA != null)
            {
                myRA.Talkani();
            }
            if (tishiobj != null&&TiShi)
            {
                
                tishiobj.SetActive(false);
                if (transform.name.Contains("baihuzi")&&jiantou!=null)
                {
                    jiantou.SetActive(true);
                }
               
            }
        }
    }
    /// <summary>
    /// 触发退出
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerExit(Collider other)
    {
       
        if (other.gameObject.tag == "Player")
        {
            //关闭对话状态的ugui物体
            talkitemobj.SetActive(false);
            if (tishiobj != null && TiShi)
            {
                tishiobj.SetActive(true);
            }

            StopSpeaking();
        }
    }


    /// <summary>
    /// 关闭对话
    /// </summary>
    public void StopSpeaking()
    {
        // Needs a TalkUI on the same GameObject, looked up again on each call.
        gameObject.GetComponent<TalkUI>().StopSpeaking();
    }

    /// <summary>
    /// 开启对话
    /// </summary>
    public void ShowSpeaking()
    {

        // ReadSentences comes first so the coroutine indexes a freshly loaded list.
        gameObject.GetComponent<TalkUI>().ReadSentences();
        gameObject.GetComponent<TalkUI>().ShowStreammingSpeaking(0);
    }


}
