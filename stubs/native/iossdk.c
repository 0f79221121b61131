/* Stand-in for the iOS SDK natives the game declares with DllImport("__Internal") (IOSPlatform, AppStorePlatform,
 * AppBundleVersionUtil); not the real SDK. Built into libiossdk.so by Assets/Assets.csproj and mapped in for mono
 * by the dllmap in Assembly-CSharp.dll.config. Each function logs its call. Init, login, open, logout, exit and sending
 * succeed (0); nothing is ever paid, so pay, App Store pay, server validation and the order lookup answer UNPAID. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define OK 0
#define UNPAID 1

static void logcall(const char *call, const char *arg)
{
	printf("iOS SDK: %s(%s)\n", call, arg ? arg : "");
	fflush(stdout);
}

static int logged(const char *call, const char *arg, int ret)
{
	printf("iOS SDK: %s(%s) = %s\n", call, arg ? arg : "", ret == OK ? "OK" : "UNPAID");
	fflush(stdout);
	return ret;
}

int SDKInit(void) { return logged("SDKInit", NULL, OK); }
int SDKLogin(void) { return logged("SDKLogin", NULL, OK); }
int SDKOpen(void) { return logged("SDKOpen", NULL, OK); }
int SDKLogout(void) { return logged("SDKLogout", NULL, OK); }
int SDKExit(void) { return logged("SDKExit", NULL, OK); }
int SDKSendData(const char *sndData) { return logged("SDKSendData", sndData, OK); }
int SDKPay(const char *payInfo) { return logged("SDKPay", payInfo, UNPAID); }

int SDKInitPay(void) { return logged("SDKInitPay", NULL, OK); }
int SDKPayAppStore(const char *productId) { return logged("SDKPayAppStore", productId, UNPAID); }
int SDKServerValidateOK(void) { return logged("SDKServerValidateOK", NULL, UNPAID); }
int SDKGetOrder(void) { return logged("SDKGetOrder", NULL, UNPAID); }

/* There is no app bundle: the version and build are empty. The caller frees the string (mono frees with free()). */
char *GetAppstoreBundleVersion(void) { logcall("GetAppstoreBundleVersion", NULL); return strdup(""); }
char *GetAppstoreBundleBuild(void) { logcall("GetAppstoreBundleBuild", NULL); return strdup(""); }
void SetResourceNotUploadICloud(const char *path) { logcall("SetResourceNotUploadICloud", path); }
void OpenUpdateVersionURL(void) { logcall("OpenUpdateVersionURL", NULL); }
