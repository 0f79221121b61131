/// <summary>
/// CNS is 0 and loads TalkingData; English loads TalkingDataEng.
/// </summary>
public enum Language
{
    CNS = 0,
    English
}
