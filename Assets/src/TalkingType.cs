/// <summary>
/// streaming shows each line once in turn; repeating keeps showing the first line.
/// </summary>
public enum TalkingType
{
    streaming,
    repeating
}
