namespace Assets.Scripts.Chat
{
    /// <summary>
    /// How a ChatBase moves through its lines: NoAnim types time each line by its clip alone,
    /// Cycle types loop, StayAtLast stops on the last line, NeedClick and Click types wait for a
    /// click per line.
    /// </summary>
    public enum ChatType
    {
        OneByOne_NeedClick,
        OneByOne_Auto_Cycle,
        OneByOne_Auto_StayAtLast,
        NoAnim_OneByOne_Click,
        NoAnim_OneByOne_Cycle
    }
}
