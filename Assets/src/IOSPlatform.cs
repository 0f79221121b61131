/*
 * Implements the BasePlatform hooks on iOS by calling native SDK functions linked through
 * __Internal. Each call returns an int, where 0 means success and any other value is logged as an
 * error together with that code. Only PlatformInit changes state, so a failed init leaves
 * GetInitState returning false. Login, open, pay, exit and logout report failures only in the log
 * and never set isLogin or isExit.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class IOSPlatform : BasePlatform
{
	[DllImport("__Internal")]
	private static extern int SDKInit();


	[DllImport("__Internal")]
	private static extern int SDKLogin();

	
	[DllImport("__Internal")]
	private static extern int SDKPay(string payInfo);
	
	[DllImport("__Internal")]
	private static extern int SDKOpen();
	
	[DllImport("__Internal")]
	private static extern int SDKLogout();
	
	[DllImport("__Internal")]
	private static extern int SDKExit();
	
	[DllImport("__Internal")]
	private static extern int SDKSendData(string sndData);

	public override void PlatformInit() {
		int ret = SDKInit();
        if (ret != 0) {
			Debug.LogError(string.Format("SDK Init failure!{0}", ret));

		} else {
			// isInit is set only on a zero return. For example, if SDKInit returns 3, the log
			// shows "SDK Init failure!3" and isInit stays false.
			isInit = true;
		}
    }

    public override void PlatformLogin() {
		int ret = SDKLogin();
        if (ret != 0) {
            Debug.LogError(string.Format("SDK Login failure!{0}", ret));
        }
    }

    public override void PlatformOpen() {
		int ret = SDKOpen();
        if (ret != 0) {
            Debug.LogError(string.Format("SDK Open failure!{0}", ret));
        }
    }

	
	/// <summary>
	/// 充值
	/// </summary>
    public override void PlatformPay(string payInfo) {
		Debug.Log("Call SDKPay with " + payInfo);
        int ret = SDKPay(payInfo);
        if (ret != 0) {
            Debug.LogError(string.Format("SDK Pay failure!{0}", ret));
        }
    }

    public override void PlateformExit() {
		int ret = SDKExit();
        if (ret != 0) {
            Debug.LogError(string.Format("SDK Exit failure!{0}", ret));
        }
    }

    public override void PlateformLogout() {
		int ret = SDKLogout();
        if (ret != 0) {
            Debug.LogError(string.Format("SDK Logout failure!{0}", ret));
        }
    }
}
