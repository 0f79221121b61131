/*
 * Forwards calls to native functions that the __Internal import resolves inside the app binary, as
 * on iOS. The wrappers fetch the bundle version string, pass a file path to
 * SetResourceNotUploadICloud, and open an update page. The shared static strings start empty, and
 * nothing here fills them.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class AppBundleVersionUtil: MonoBehaviour
{

	[DllImport("__Internal")]
	private static extern string GetAppstoreBundleVersion();
	
	[DllImport("__Internal")]
	private static extern string GetAppstoreBundleBuild();
	
	[DllImport("__Internal")]
	private static extern void SetResourceNotUploadICloud(string path);
	
	[DllImport("__Internal")]
	private static extern void OpenUpdateVersionURL();


	public static string pushToken = string.Empty;
	public static string bundleVersion = string.Empty;
	public static string bundleBuild = string.Empty;
	
	
	public string AppGetBundleVersion()
	{
		Debug.Log("Call GetAppstoreBundleVersion.");
		return GetAppstoreBundleVersion();
	}

	public static void SetResourceNotUploadToICloud(string path)
	{
		SetResourceNotUploadICloud(path);
	}
	
	public static void OpenAppStoreUpdatePage(){
		Debug.Log("Call OpenUpdateVersionURL.");
		OpenUpdateVersionURL();
	}
}
