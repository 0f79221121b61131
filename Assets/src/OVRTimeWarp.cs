/*
 * When an Oculus headset is present, passes targetFrameRate once at start to the native OVRPlugin
 * call OVR_TW_SetMinimumVsyncs; otherwise the component disables itself. Each VsyncMode value is
 * the number handed to the plugin, and the default sends 2.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Set this to 30fps if your application cannot maintain 72FPS. 
/// </summary>
public class OVRTimeWarp : MonoBehaviour
{
	void Start ()
	{
		if (!OVRManager.isHmdPresent)
		{
			enabled = false;
			return;
		}
		Debug.LogWarning("Setting TimeWarp Rate to: " + targetFrameRate);
		OVR_TW_SetMinimumVsyncs(targetFrameRate);
	}

	public enum VsyncMode
	{
		VSYNC_60FPS = 1,
		VSYNC_30FPS = 2,
		VSYNC_20FPS = 3,
	};
	[SerializeField]
	private VsyncMode targetFrameRate = VsyncMode.VSYNC_30FPS;
	[DllImport("OVRPlugin", EntryPoint = "OVR_TW_SetMinimumVsyncs")]
	static extern void OVR_TW_SetMinimumVsyncs(VsyncMode mode);
}
