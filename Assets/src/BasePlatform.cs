using UnityEngine;


/// <summary>
/// 第三方SDk基类
/// 包括iOS(IOSPlatform.cs), Android(AndroidPlatform.cs)，如果新增平台需要添加新的继承类
/// </summary>
public class BasePlatform
{
	/// <summary>
	/// Base for per-platform SDK bridges; every virtual is a no-op so a platform overrides only
	/// what it supports.
	/// </summary>
	public string loginMethod = null;
	public string payMethod = null;

	public bool isLogin = false;//是否登录
	public bool isInit = false;//是否初始化
	public bool isExit = false;//是否退出

	/// <summary>
	/// "0" means no platform is filtered out.
	/// </summary>
	public string sdkVersion = "0";//屏蔽平台 0 表示全部
	public string sdkName = "0";//渠道编号
	
	/// <summary>
	/// Session and UIN start empty, not null, so string checks work before login.
	/// </summary>
	public string sessionStr = string.Empty;
	public string UIN = string.Empty;

    public string Externs = string.Empty; //用户扩展字段

    /// <summary>
    /// SDK初始化
    /// </summary>
    public virtual void PlatformInit() { }

    /// <summary>
    /// 登入
    /// </summary>
    public virtual void PlatformLogin(){}

	/// <summary>
	/// 快速登入
	/// </summary>
	public virtual void PlatformSwiftLogin() {}

    /// <summary>
    /// 打开平台中心
    /// </summary>
    public virtual void PlatformOpen() { }

    /// <summary>
    /// 平台关闭
    /// </summary>
    public virtual void PlatformClose() { }

	/// <summary>
	/// SDK是否支持快速登录
	/// </summary>
	public virtual bool PlatformIsQuickLogin() {return false;}


    /// <summary>
    /// 转换登入方式
    /// </summary>
    public virtual void PlatformConversionLogic() { }

    /// <summary>
    /// 游戏退出
    /// </summary>
    public virtual void PlateformExit() { }

    /// <summary>
    /// 切换账号
    /// </summary>
    public virtual void PlateformLogout() { }

    /// <summary>
    /// 发送服务信息
    /// </summary>
    public virtual void PlateformSendServerMessage() { }
	
	//获取SDK init的状态
	public virtual bool GetInitState()
	{
		// These getters return the public flags, so they are only as current as whoever sets them.
		return this.isInit;
	}
	
	//获取SDK login的状态
	public virtual bool GetLoginState()
	{
		return this.isLogin;
	}

	//获取SDK login的状
	public virtual bool GetCheckLogin()
	{
		// Base returns false; platforms that can check login must override.
		return false;
	}
	
	//获取SDK 退出的状态
	public virtual bool GetExitState()
	{
		return this.isExit;
	}
	

    /// <summary>
    /// 充值
    /// </summary>
    public virtual void PlatformPay(string payInfo) { }
}
