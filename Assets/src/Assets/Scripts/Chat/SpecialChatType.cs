namespace Assets.Scripts.Chat
{
    /// <summary>
    /// None is 0 and the default; JiuGuan_JiuGui is the tavern drunk, whose last click runs the
    /// knock-out ending.
    /// </summary>
    public enum SpecialChatType
    {
        None,
        JiuGuan_JiuGui
    }
}
