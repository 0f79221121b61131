/// <summary>
/// Click behaviour of a talking character; false_type is 0 and the default.
/// </summary>
public enum TalkType
{
    false_type,
    UnDefined,
    NoAnimOneWord,
    OneAnimLoopWord,
    PlayAnimByTime_OnlyOneTime
}
