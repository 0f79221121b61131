/// <summary>
/// The headset the build runs on; StartGameManager turns it into the JoystickManager flags.
/// </summary>
public enum Platform
{
    Oculus,
    HTC,
    GearVR
}
