namespace RalnoBex;

/// <summary>
/// 通知を表示する画面を表す列挙型
/// </summary>
public enum NotifierScreenMode
{
    /// <summary>プライマリディスプレイ</summary>
    PrimaryScreen,

    /// <summary>メインウィンドウが表示されている画面</summary>
    MainWindow,

    /// <summary>歌詞ウィンドウが表示されている画面</summary>
    LyricWindow,

    /// <summary>カーソルが表示されている画面</summary>
    Cursor
}
