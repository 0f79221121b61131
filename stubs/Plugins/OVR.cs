// Stand-in for the Oculus Utilities plug-in (OVRInput, OVRManager), not the real thing: no device. Button and
// axis state is set by the host through the stand-in-only setters OVRInput.SetButton/SetAxis (the controller
// argument is ignored; each raw button already names its side); GetDown/GetUp hold for the first frame after a
// change. OVRManager.instance is the live OVRManager component, no HMD is present, and the platform calls are
// logged. Only the members the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    public enum Controller { None = 0, LTouch = 1, RTouch = 2, Active = unchecked((int)0x80000000) }
    public enum RawButton { None, A, B, X, Y, Start, Back, LIndexTrigger, RIndexTrigger, LThumbstick, RThumbstick, DpadUp, DpadDown, DpadLeft, DpadRight }
    public enum RawAxis1D { None, LHandTrigger, RHandTrigger }
    public enum RawAxis2D { None, LThumbstick, RThumbstick }

    class ButtonState { public bool pressed; public int changedAt = -2; }

    static readonly Dictionary<RawButton, ButtonState> buttons = new Dictionary<RawButton, ButtonState>();
    static readonly Dictionary<RawAxis1D, float> axes1D = new Dictionary<RawAxis1D, float>();
    static readonly Dictionary<RawAxis2D, Vector2> axes2D = new Dictionary<RawAxis2D, Vector2>();
    static int frames, frameCountAtLastFrame = int.MinValue;

    static OVRInput()
    {
        Host.Frame += () => { frames++; frameCountAtLastFrame = Time.frameCount; };
    }

    public static void SetButton(RawButton button, bool pressed)
    {
        ButtonState s;
        if (!buttons.TryGetValue(button, out s)) buttons[button] = s = new ButtonState();
        if (s.pressed == pressed) return;
        s.pressed = pressed;
        s.changedAt = frames;
    }

    public static void SetAxis(RawAxis1D axis, float value) { axes1D[axis] = value; }
    public static void SetAxis(RawAxis2D axis, Vector2 value) { axes2D[axis] = value; }

    public static bool Get(RawButton button, Controller controller = Controller.Active)
    {
        ButtonState s;
        return buttons.TryGetValue(button, out s) && s.pressed;
    }

    public static bool GetDown(RawButton button, Controller controller = Controller.Active) { return Changed(button, true); }
    public static bool GetUp(RawButton button, Controller controller = Controller.Active) { return Changed(button, false); }

    public static float Get(RawAxis1D axis, Controller controller = Controller.Active)
    {
        float v;
        return axes1D.TryGetValue(axis, out v) ? v : 0f;
    }

    public static Vector2 Get(RawAxis2D axis, Controller controller = Controller.Active)
    {
        Vector2 v;
        return axes2D.TryGetValue(axis, out v) ? v : Vector2.zero;
    }

    // A change made before this frame's Host.Frame event, or just before it within this same frame.
    static bool Changed(RawButton button, bool pressed)
    {
        ButtonState s;
        if (!buttons.TryGetValue(button, out s) || s.pressed != pressed) return false;
        return s.changedAt == frames || (s.changedAt == frames - 1 && frameCountAtLastFrame == Time.frameCount);
    }
}

public class OVRManager : MonoBehaviour
{
    public static OVRManager instance { get; private set; }
    public static bool isHmdPresent { get { return false; } }

    void Awake() { instance = this; }

    void OnDestroy()
    {
        if (ReferenceEquals(instance, this)) instance = null;
    }

    public static void PlatformUIGlobalMenu() { Debug.Log("OVRManager.PlatformUIGlobalMenu()"); }

    public void ReturnToLauncher() { Debug.Log("OVRManager.ReturnToLauncher()"); }
}
