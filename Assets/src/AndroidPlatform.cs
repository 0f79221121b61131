using UnityEngine;


/// <summary>
/// Android bridge calling into the current Unity activity through JNI; AndroidInit must run before
/// any jo call or jo is null.
/// </summary>
public class AndroidPlatform : BasePlatform
{

    private static AndroidJavaObject jo;
    public static bool initState = false;

    private static AndroidJavaClass jc = null;

    /// <summary>
    /// only once
    /// 一定要先调用此函数以登录
    /// </summary>
    public static void AndroidInit() {
        // initState only guards the first attach; the jc check below separately ensures the
        // activity lookup happens once.
        if (!initState) {
            AndroidJNI.AttachCurrentThread();
            initState = true;
        }

        if (jc == null) {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Tells the Java side which GameObject receives its UnitySendMessage callbacks.
            jo.Call("SDKSetUnityReceiver", "Game");
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void SDKInit() {
        AndroidInit();

        // Attach again because SDKInit may run on a thread other than the one AndroidInit first
        // attached.
        AndroidJNI.AttachCurrentThread();
        jo.Call("SDKInit");
    }

    /// <summary>
    /// login
    /// 登录
    /// </summary>
    private void SDKLogin() {
        // SDKLogin and the other private wrappers assume jo is set, so PlatformInit must run
        // first.
        Debug.Log("jo.call->SDKLogin");
        jo.Call("SDKLogin");
    }

    /// <summary>
    /// Account switch
    /// 账号切换
    /// </summary>
    private void SDKLogout() {
        Debug.Log("jo.call->SDKLogout");
        jo.Call("SDKLogout");
    }

    /// <summary>
    /// Player unique identification number
    /// 玩家唯一标识符
    /// </summary>
    private string GetUIN() {
        return jo.Call<string>("SDKGetUIN");
    }

    /// <summary>
    /// pay
    /// </summary>
    private void SDKPay(string info) {
        jo.Call("SDKPay", info);
    }

    /// <summary>
    ///  Show floating window
    /// 显示浮动窗口
    /// </summary>
    private void ShowToolBar() {
        jo.Call("SDKShowToolBar");
    }

    /// <summary>
    /// Hide floating window
    /// 隐藏浮动窗口
    /// </summary>
    private void HideToolBar() {
        jo.Call("SDKHideToolBar");
    }

    /// <summary>
    /// Get current login information
    /// 获取当前登录信息
    /// </summary>
    private bool GetCurLoginState() {
        return jo.Call<bool>("SDKGetLoginState");
    }

    /// <summary>
    /// 得到登录的SessionID
    /// </summary>
    private string GetSessionID() {
        return jo.Call<string>("SDKGetSessionID");
    }

    /// <summary>
    /// 充值虚拟币
    /// 请大家务必使用PlatformPay接口，虚拟币必须也用此接口充值！
    /// </summary>
    private void RechargeVitualMoney(string info) {
        jo.Call("SDKRechargeVitualMoney", info);
    }

    /// <summary>
    /// 进入平台中心
    /// </summary>
    private void SDKEnterPlatform() {
        jo.Call("SDKEnterPlatform");
    }

    /// <summary>
    /// 获取程序运行的环境
    /// </summary>
    /// <returns></returns>
    public static string GetOSCode() {
        // Static helpers may be called before PlatformInit, so each calls AndroidInit to make sure
        // jo exists.
        AndroidInit();

        return jo.Call<string>("SDKGetOSType");
    }

    /// <summary>
    /// 获取设备的型号
    /// </summary>
    /// <returns></returns>
    public static string GetTelephoneType() {
        AndroidInit();
        return jo.Call<string>("SDKGetTelephoneType");
    }

    /// <summary>
    /// 获取设备IMEI号
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceIMEI() {
        AndroidInit();
        return jo.Call<string>("SDKGetDeviceIMEI");
    }

    /// <summary>
    /// 获取设备mac地址
    /// </summary>
    /// <returns></returns>
    public static string GetLocalMacAddress() {
        AndroidInit();
        return jo.Call<string>("SDKGetLocalMacAddress");
    }

    public override void PlatformInit() {
        SDKInit();
        isInit = true;
    }

    public override void PlatformLogin() {
        // Login is skipped silently until PlatformInit has set isInit.
        if (isInit) {
            SDKLogin();
        }
    }

    public override void PlatformOpen() {
        SDKEnterPlatform();
    }

    public override void PlatformPay(string payInfo) {
        Debug.Log("Call SDKPay with " + payInfo);
        SDKPay(payInfo);
    }

    public override void PlateformExit() {

    }

    public override void PlateformLogout() {
        SDKLogout();
    }
}
