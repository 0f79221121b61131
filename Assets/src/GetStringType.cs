/*
 * Chooses which key source a string lookup uses: sentence id, scene, or common strings.
 */
using UnityEngine;

public enum GetStringType
{
    OnlyBySentenceId,//所有所有的ui树的句子的id，动画中句子的locationid是标记动画id生成的，不要转换
    ByCurrentScene,//用当前场景名字转换
    ByCommonString
}
