/// <summary>
/// Phases of a boss skill record, in the order they run.
/// </summary>
public enum RecordState
{
    START,
    STOP,
    END,
    COMPLETE
}
