namespace RalnoBex;

/// <summary>
/// 歌詞モードを表す列挙型
/// </summary>
public enum LyricMode
{
    /// <summary>使用しない</summary>
    Disabled,
    /// <summary>メインのみ, 原語のみ</summary>
    Standard,
    /// <summary>メインのみ, 原語+テキストを折り返し可能</summary>
    DoubleLine,
    /// <summary>原語のみ切替, +テキスト</summary>
    SubLyric,
    /// <summary>原語メイン, テキストサイドカー</summary>
    Hybrid
}
