/*
 * Wraps the native App Store payment functions linked through __Internal: set up payment, start a
 * purchase with the product id passed in, report that server validation finished, and request
 * orders. Each native call returns an int that these wrappers discard, so no result code reaches
 * the caller.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class AppStorePlatform
{
	[DllImport("__Internal")]
	private static extern int SDKInitPay();
	
	[DllImport("__Internal")]
	private static extern int SDKPayAppStore(string productId);
	
	[DllImport("__Internal")]
	private static extern int SDKServerValidateOK();

	[DllImport("__Internal")]
	private static extern int SDKGetOrder();
	

	/// <summary>
	/// 初始化支付渠道
	/// </summary>
	public void PlatformInitPay(){
		Debug.Log("Call PlatformInitPay.");
		SDKInitPay();
	}

	/// <summary>
	/// appstore支付
	/// </summary>
	public void PlatformPay(string payInfo){
		Debug.Log("Call SDKPay with " + payInfo.ToString());
		SDKPayAppStore(payInfo);
	}

	//platform->server
	//收到iOS回调后，通过嗨点SDK向CP服务器传送验证完成消息
	public void PlatformServerValidateOK(){
		Debug.Log("Call PlatformServerValidateOK.");
		SDKServerValidateOK();
	}

	//获取订单
	public void PlatformGetOrder(){
		Debug.Log("Call PlatformIGetOrder.");
		SDKGetOrder();
	}
}
