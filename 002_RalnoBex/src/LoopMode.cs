namespace RalnoBex;

/// <summary>
/// リピートモード
/// </summary>
public enum LoopMode
{
    /// <summary>リピートしない</summary>
    None,
    /// <summary>メディアをリピート再生する</summary>
    Media,
    /// <summary>プレイリストをリピート再生する</summary>
    Playlist,
}
