using UnityEngine;

/// <summary>
/// Where the data tables are read from.
/// </summary>
public class AssetBundlePath
{
    /// <summary>
    /// A WWW url prefix for StreamingAssets, ending in a separator, so a file name can follow it.
    /// </summary>
    public static string GetStreamingAssetsPath()
    {
        return "file://" + Application.streamingAssetsPath + "/";
    }
}
