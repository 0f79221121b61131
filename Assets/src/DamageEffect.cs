/*
 * Shows screen-space hit feedback on the canvas found at "CameraCursor/Canvas" and shakes the
 * transform this component sits on. Awake records the rest position, looks up the canvas, and sets
 * up caches for three effect prefabs. GetInstance then gives the most recently awoken instance to
 * callers such as enemies. Each Show method maps world points to canvas offsets, takes an effect
 * from the cache or instantiates one, and sets isShake, which Update turns into a short jitter
 * through ShakeCamera. centerEyeAnchor must be assigned before ShowBiteEffect or ShowDamageImage
 * run.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageEffect : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until the first Awake, and a DamageEffect that awakes later
    /// replaces it.
    /// </summary>
    private static DamageEffect _this;
    /// <summary>
    /// 屏幕受伤效果路径
    /// </summary>
    private const string effect = "Prefabs/FPS/Effect/HurtEffect";
    private const string edgeEffect = "Prefabs/FPS/Effect/fps_biaoxue";
    private const string attackPointEffect = "Prefabs/FPS/Effect/AttackQuad";
    private const string biteEffect = "Prefabs/FPS/Effect/FPS_yaohen";
    /// <summary>
    /// 屏幕Canvas
    /// </summary>
    private Transform canvas;
    /// <summary>
    /// 屏幕震动开关
    /// </summary>
    private bool isShake;
    /// <summary>
    /// 屏幕震动时间
    /// </summary>
    public float shakeTime = 0.2f;
    /// <summary>
    /// 震动幅度
    /// </summary>
    public float shakeAmount = 0.2f;
    /// <summary>
    /// 震动计时器
    /// </summary>
    private float shakeTimer;
    /// <summary>
    /// 显示帧率
    /// </summary>
    public float fps = 20;
    /// <summary>
    /// 帧时间
    /// </summary>
    private float frameTime;
    /// <summary>
    /// 镜头原始坐标
    /// </summary>
    Vector3 originalPos = Vector3.zero;
    /// <summary>
    /// 中间变量
    /// </summary>
    Vector3 forVector3 = Vector3.zero;
    /// <summary>
    /// 当前画布的RectTransform
    /// </summary>
    private RectTransform canvas_rect_transform;
    /// <summary>
    /// 相机头眼伤害光效图
    /// </summary>
    private List<GameObject> attackPartArr = new List<GameObject>();


    void Awake()
    {
        _this = this;
        // Rest position for the shake. It is captured once, so a shake ending later snaps the
        // transform back to this value.
        originalPos = transform.localPosition;

        canvas = GameObject.Find("CameraCursor/Canvas").transform;
        canvas_rect_transform = canvas.GetComponent<RectTransform>();

        canvasRectTransform = canvas.GetComponent<RectTransform>();
        player = GameObject.FindGameObjectWithTag("Player").transform;

        // Each cache is created with a count of 10 and the canvas as parent. The attack-point
        // prefab gets no cache.
        CacheManager.instance.CreateCacheByNum(effect, 10, canvas);
        CacheManager.instance.CreateCacheByNum(edgeEffect, 10, canvas);
        CacheManager.instance.CreateCacheByNum(biteEffect, 10, canvas);
    }
    public static DamageEffect GetInstance()
    {
        return _this;
    }
    void Start()
    {
        isShake = false;
    }
    void Update()
    {
        ShakeCamera();

    }
    /// <summary>
    /// 镜头震动函数
    /// </summary>
    void ShakeCamera()
    {
        if (isShake)
        {
            // With the defaults, fps 20 gives a 0.05 s step, so a 0.2 s shake moves the transform
            // to about four random offsets, each within a sphere of radius shakeAmount around
            // originalPos.
            if (shakeTimer < shakeTime)
            {
                shakeTimer += Time.deltaTime;
                frameTime += Time.deltaTime;
                if (frameTime > 1.0 / fps)
                {
                    frameTime = 0;
                    transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                }
            }
            else
            {
                // Setting isShake during a running shake does not clear shakeTimer, so overlapping
                // hits do not lengthen the shake.
                isShake = false;
                shakeTimer = 0;
                transform.localPosition = originalPos;
            }
        }
    }
    /// <summary>
    /// 根据3d世界坐标转换为屏幕坐标, 获取对应屏幕效果的position
    /// </summary>
    /// <param name="point">目标位置</param>
    public void ShowBiteEffect(Vector3 point)
    {
        Vector2 viewPort = Camera.main.WorldToScreenPoint(point);

        forVector3 = centerEyeAnchor.forward;

        // Maps the screen point to an offset from the canvas centre. For a 1920-wide screen and x
        // 1440, percentX is 0.75, and on an 800-wide canvas uiposx is 800 * 0.25 = 200.
        float percentX = viewPort.x / Screen.width;
        float percentY = viewPort.y / Screen.height;
        float uiposx = canvas_rect_transform.sizeDelta.x * (percentX - 0.5f);
        float uiposy = canvas_rect_transform.sizeDelta.y * (percentY - 0.5f);

        GameObject obj = null;
        CacheManager.instance.PopFromCache(biteEffect, out obj);
        obj.transform.parent = canvas;
        obj.transform.localPosition = new Vector3(uiposx, uiposy, 0);
        obj.GetComponent<FPSDeleteEffect>().PushToCache();
        isShake = true;
    }
    /// <summary>
    /// 攻击附着效果
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="add"></param>
    public void ShowAttackPartEffect(Transform tran, bool add = true)
    {
        if (add)
        {
            // Unlike the cached effects, this prefab is instantiated on every call. It is placed
            // at tran's origin at scale 0.2 and tracked in attackPartArr.
            GameObject attackPart = Instantiate(Resources.Load(attackPointEffect)) as GameObject;
            attackPart.GetComponent<AttackPoint>().followGo = tran;
            attackPart.transform.parent = tran;
            attackPart.transform.localScale = Vector3.one * 0.2f;
            attackPart.transform.localPosition = Vector3.zero;
            attackPartArr.Add(attackPart);
            isShake = true;
        }
        else
        {
            for (int i = 0; i < attackPartArr.Count; i++)
            {

            }
        }
    }
    /// <summary>
    /// 伤害光效，包括头伤害和左右两侧伤害样式
    /// </summary>
    /// <param name="startVector3">按枪口位置</param>
    /// <param name="endVector3">按子弹目标落点</param>
    /// <param name="enemyPos">改变旋转是的被击中位置</param>
    public void ShowDamageImage(Vector3 startVector3, Vector3 endVector3, Vector3 enemyPos)
    {
        Vector3 startScreenPos = Camera.main.WorldToScreenPoint(startVector3);
        Vector3 endScreenPos = Camera.main.WorldToScreenPoint(endVector3);
        Vector3 damepos = (startScreenPos + endScreenPos) * 0.5f;
        Vector3 enemyScreenPos = Camera.main.WorldToScreenPoint(enemyPos);
        forVector3 = centerEyeAnchor.forward;
        Vector3 dirVector = enemyPos - centerEyeAnchor.position;
        dirVector.y = 0;
        dirVector = dirVector.normalized;
        // An enemy straight ahead gives dot 1 and angle 0, and one directly beside gives 90. If
        // flattening leaves dirVector at zero, it normalises to zero, the dot is 0 and the edge
        // branch runs.
        float angle = Mathf.Acos(Vector3.Dot(forVector3, dirVector)) * Mathf.Rad2Deg;  //点击的位置和相机方向的夹角，大于60度做边缘伤害，小于60度正常显示伤害
        if (angle <= 60)
        {
            // Copying z keeps the stroke in the screen plane, so the rotation below depends only
            // on the on-screen direction. Vector3.Angle is unsigned and yields 0 to 180 degrees.
            startScreenPos.z = endScreenPos.z;
            float percentX = damepos.x / Screen.width;
            float percentY = damepos.y / Screen.height;
            float uiposx = canvas_rect_transform.sizeDelta.x * (percentX - 0.5f);
            float uiposy = canvas_rect_transform.sizeDelta.y * (percentY - 0.5f);

            GameObject obj = null;
            CacheManager.instance.PopFromCache(effect, out obj);
            obj.transform.parent = canvas;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(uiposx, uiposy, 10);
            obj.transform.localRotation = Quaternion.Euler(0, 0, Vector3.Angle(startScreenPos - endScreenPos, canvas.up));
            obj.GetComponent<FPSDeleteEffect>().PushToCache();

        }
        else
        {
            Vector3 playerRightSite;
            playerRightSite = Vector3.Cross(forVector3, dirVector);
            // In Unity's left-handed axes, Cross(forward, dir) points up when dir lies to the
            // right. A positive y therefore puts the mark at the right canvas edge, and any other
            // value puts it at the left.
            float uiposx = (playerRightSite.y > 0 ? 1 : -1) * 0.5f * canvasRectTransform.rect.width;
            GameObject go = null;
            CacheManager.instance.PopFromCache(edgeEffect, out go);
            go.transform.parent = canvas;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.localPosition = new Vector3(uiposx, 0, 30);
            go.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
            go.GetComponent<FPSDeleteEffect>().PushToCache();
        }
        isShake = true;
    }





    Transform player;
    /// <summary>
    /// Its forward and position define the view direction for the 60 degree test.
    /// </summary>
    public Transform centerEyeAnchor;
    RectTransform canvasRectTransform;


}
