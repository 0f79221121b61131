/// <summary>
/// Three-step progress of a check: waiting, started, then ended.
/// </summary>
public enum CheckState
{
    WAIT_FOR,
    START,
    END
}
