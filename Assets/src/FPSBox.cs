using UnityEngine;
using System.Collections.Generic;

public class FPSBox : MonoBehaviour
{

    public BoxCollider _Collider;
    /// <summary>
    /// 宝箱的血量。
    /// </summary>
    public float _BoxLife;
    /// <summary>
    /// 动画
    /// </summary>
    public Animation _Animation;
    /// <summary>
    /// 产生金币的位置节点。
    /// </summary>
    public GameObject _GoldNode;
    /// <summary>
    /// 金币的父对象。
    /// </summary>
    public Transform _GoldParent;
    /// <summary>
    /// 用来存储对象位置。
    /// </summary>
    public List<Vector3> _PosList = new List<Vector3>();

    // Use this for initialization
    void Start()
    {
        _Collider = gameObject.GetComponent<BoxCollider>();
    }
    /// <summary>
    /// 计算金币产生的位置。大概20个值。
    /// </summary>
    public void GoldPos()
    {   // 将180度分20份。每个单元约9度。
        // 0.157 radians is about 9 degrees, so 20 steps cover about 180 degrees starting from
        // -1.57.
        float jishu = 0.157f;
        for (int i = 0; i != 20; i++)
        {   
            // 随机产生树立
            float ll = UnityEngine.Random.Range(1f, 5f);
            // 本弧度下，X轴偏移位置。
            float x = Mathf.Sin(jishu * i - 1.57f) * ll;
            // 本弧度下，Z轴偏移位置。
            float z = Mathf.Cos(jishu * i - 1.57f) * ll;
            // Y is -ll, so coins farther out also sit lower; e.g. ll 3 gives a point 3 units out
            // and 3 down.
            _PosList.Add(new Vector3(x, -ll, z));
        }
    }
	/// <summary>
	/// 受伤的，当玩家将均打中的时候触发这个。
	/// 播放动画，关闭碰撞体。
	/// 计算金币产生的位置.
	/// 加载金币。
	/// </summary>
    public void Injured()
    {
        _Animation.Play("open");
        // Disabling the collider stops further bullets from opening the box again.
        _Collider.enabled = false;
        // GoldPos appends to _PosList, so indices 0 to 19 hold this box's positions only on the
        // first open.
        GoldPos();
        // 生成20个金币
        for (int i = 0; i != 20; i++)
        {
            GameObject _Gold = GameObject.Instantiate(_GoldNode);
            _Gold.SetActive(true);
            _Gold.transform.position = _GoldParent.position + _PosList[i];
            _Gold.transform.localScale = Vector3.one;
            // Each coin starts 0.1 s after the last, so the twentieth waits 1.9 s.
            _Gold.GetComponent<FPSGoldFly>().NewWhaleData(0.1f * i);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
