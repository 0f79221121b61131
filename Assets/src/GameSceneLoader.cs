/*
 * Holds the ordered scene names, indexes 0 to 23, which the existing comment ties to the data
 * table order.
 */
using UnityEngine;

//使用需注意:场景顺序与DataMgr中的数据表中的顺序相对应
public class GameSceneLoader : MonoBehaviour
{
    /// <summary>
    /// readonly fixes only the array reference. Inserting a name shifts every later index, which
    /// must stay in step with the data table.
    /// </summary>
    public readonly string[] sceneNames = new string[] {
        "Logo",                         //0
        "CaptianRoom_01",               //1
        "manhua_01",                    //2
        "gangkou_01",                   //3
        "jiaoxue_01",                   //4
        "Dengchuan_01",                 //5
        "Boarding_01",                  //6
        "gensui_02",                    //7
        "gaizhuangjiaoxue_01",          //8
        "Fengkuanglueduo",              //9
        "Zhucheng_Jiuguan",             //10
        "Dubochuan_lushang",            //11
        "Dubochuan_huanzhuang",         //12
        "Haijun_qianshao",              //13
        "KLH_jingyudu_01",              //14
        "Dubochuan_jiangli",            //15
        "buluolingdi",                  //16
        "Haijun_jianyu",                //17
        "zhangyu_01",                   //18
        "KLH_VR_haidichenchuan",        //19
        "FPS_movie",                    //20
        "KLH_VR_FPS",                    //21
        "FPS_Mingyuzhilun",             //22
        "Ending"
        
    };
}
