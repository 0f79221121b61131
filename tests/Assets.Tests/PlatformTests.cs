/*
 * Runs the Android, iOS and App Store platform bridges inside Logged, which captures their log
 * text, then counts or searches that text for the expected SDK calls and reads back the bridges'
 * init and login state. Count escapes its search text, so call strings with parentheses and angle
 * brackets match literally. Each test builds its own platform object.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The platform SDK bridges, Android through the engine's JNI stand-in, iOS through the native stand-in library.</summary>
public class PlatformTests : GameTest
{
    /// <summary>
    /// Escaping matters here: unescaped, "Call(SDKInit)" would be read as a regex group and match
    /// "CallSDKInit" instead of the logged text.
    /// </summary>
    static int Count(string log, string text) { return Regex.Matches(log, Regex.Escape(text)).Count; }

    [Fact]
    public void AndroidInitAttachesAndSetsTheReceiverOnceThenLogsInPaysAndLogsOut()
    {
        var android = new AndroidPlatform();
        string log = Logged(() =>
        {
            android.PlatformInit();
            android.PlatformInit();
            android.PlatformLogin();
            android.PlatformPay("gold=60");
            android.PlateformLogout();
        });
        // PlatformInit runs twice, yet the activity lookup and the receiver setup each appear
        // once. The second init only repeats the SDKInit call, which is counted twice below.
        Assert.Equal(1, Count(log, "GetStatic<AndroidJavaObject>(currentActivity)"));
        Assert.Equal(1, Count(log, "Call(SDKSetUnityReceiver, Game)"));
        // This pins the thread-attach count at three across the five bridge calls.
        Assert.Equal(3, Count(log, "AndroidJNI.AttachCurrentThread()"));
        Assert.Equal(2, Count(log, "Call(SDKInit)"));
        Assert.Contains("jo.call->SDKLogin", log);
        Assert.Contains("Call SDKPay with gold=60", log);
        Assert.Contains("Call(SDKPay, gold=60)", log);
        Assert.Contains("Call(SDKLogout)", log);
        // Logout clears the login state, while the init state stays set.
        Assert.True(android.GetInitState());
        Assert.False(android.GetLoginState());
    }

    [Fact]
    public void AndroidLoginWaitsForPlatformInitEvenAfterTheDeviceInfoGettersAttach()
    {
        var android = new AndroidPlatform();
        string log = Logged(() =>
        {
            // Login comes before any PlatformInit. It is tried again after the static device
            // getters, which make their own bridge calls, to show that those calls do not count as
            // init.
            android.PlatformLogin();
            AndroidPlatform.GetOSCode();
            AndroidPlatform.GetTelephoneType();
            AndroidPlatform.GetDeviceIMEI();
            AndroidPlatform.GetLocalMacAddress();
            android.PlatformLogin();
        });
        Assert.DoesNotContain("SDKLogin", log);
        Assert.Equal(1, Count(log, "Call(SDKSetUnityReceiver, Game)"));
        foreach (var call in new[] { "SDKGetOSType", "SDKGetTelephoneType", "SDKGetDeviceIMEI", "SDKGetLocalMacAddress" })
            Assert.Contains("Call<String>(" + call + ")", log);
        // Once PlatformInit has run, the same login call does reach the SDK.
        Assert.Contains("jo.call->SDKLogin", Logged(() => { android.PlatformInit(); android.PlatformLogin(); }));
    }

    [Fact]
    public void IOSBridgeRunsThroughTheNativeLibraryAndOnlyPayFails()
    {
        var ios = new IOSPlatform();
        string log = Logged(() =>
        {
            ios.PlatformInit();
            ios.PlatformLogin();
            ios.PlatformOpen();
            ios.PlatformPay("gold=60");
            ios.PlateformLogout();
            ios.PlateformExit();
        });
        Assert.True(ios.GetInitState());
        Assert.Contains("Call SDKPay with gold=60", log);
        // There is exactly one failure message across the six calls, and it is the pay error,
        // ending in 1.
        Assert.Equal(1, Count(log, "failure!"));
        Assert.Contains("Error: SDK Pay failure!1", log);
    }

    [Fact]
    public void AppStoreAndBundleCallsReachTheNativeLibrary()
    {
        var store = new AppStorePlatform();
        string version = null;
        string log = Logged(() =>
        {
            store.PlatformInitPay();
            store.PlatformPay("gold60");
            store.PlatformServerValidateOK();
            store.PlatformGetOrder();
            version = new GameObject("Version").AddComponent<AppBundleVersionUtil>().AppGetBundleVersion();
            AppBundleVersionUtil.SetResourceNotUploadToICloud(Host.PersistentDataPath);
            AppBundleVersionUtil.OpenAppStoreUpdatePage();
        });
        foreach (var line in new[] { "Call PlatformInitPay.", "Call SDKPay with gold60", "Call PlatformServerValidateOK.",
            "Call PlatformIGetOrder.", "Call GetAppstoreBundleVersion.", "Call OpenUpdateVersionURL." })
            Assert.Contains(line, log);
        // The bundle version comes back as an empty string, not null.
        Assert.Equal("", version);
    }
}
