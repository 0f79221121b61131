/// <summary>
/// Groups string constants into three regions: tag keys, audio folder paths and saved setting keys.
/// Being const, each value is copied into the code that uses it at compile time.
/// </summary>
public class GameTag
{
    #region 游戏中的标签常量
    //所有关卡通关
    public const string LEVEL_ALL_PASS = "level_all_pass";
    public const string LEVEL_MAX = "level_max";
    public const string LEVEL_NOW = "level_now";
    public const string LEVEL_FINISH = "level_finish";
    //切换装备完成的标记
    public const string CHANGEEQUIT_FINISH = "changeequit_finish";
    /// <summary>
    /// Unlike the other tags, this value ends with an underscore, so it reads as a prefix rather
    /// than a complete key.
    /// </summary>
    public const string SeaMan = "seaman_";
    #endregion

    #region 音频路径
    /// <summary>
    /// Each audio path ends with a slash, so a name appended directly, such as AUDIO_UISOUND_PATH +
    /// "click", yields "Audios/UI/click".
    /// </summary>
    public const string AUDIO_BACKGROUND_PATH = "Audios/BackMuisic/";
    public const string AUDIO_TALKING_PATH = "Audios/Talking/";
    public const string AUDIO_UISOUND_PATH = "Audios/UI/";
    #endregion

    #region 保存数据的字段
    /// <summary>
    /// 是否为播放背景音乐状态
    /// </summary>
    public const string SETTING_PLAY_BACKGROUN_AUDIO = "setting_play_background_audio";
    /// <summary>
    /// 是否播放一次音效
    /// </summary>
    public const string SETTING_PLAY_ONCE_AUDIO = "setting_play_once_audio";
    public const string JINGYUDU = "jingyudu";
    #endregion
}
