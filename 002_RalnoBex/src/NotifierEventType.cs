using System;

namespace RalnoBex;

/// <summary>
/// 各種通知を表示させる対象を表す列挙型
/// </summary>
[Flags]
public enum NotifierEventType
{
    /// <summary>通知しない</summary>
    None = 0,
    /// <summary>エラー発生</summary>
    Error = 1 << 0,
    /// <summary>メディア切替が行われた</summary>
    MediaChanged = 1 << 1,
    /// <summary>再生状態の変化が起きた</summary>
    Playback = 1 << 2,
    /// <summary>プレイリストの変化が起きた</summary>
    Playlist = 1 << 3,
    /// <summary>歌詞の変化が起きた</summary>
    Lyric = 1 << 4,
    /// <summary>デバッグ情報</summary>
    Debug = 1 << 5,
    /// <summary>すべ通知する</summary>
    All = 0b_11_1111
}
