namespace RalnoBex;

/// <summary>
/// アプリ外観種別を表す列挙値
/// </summary>
public enum AppearanceType
{
    /// <summary>
    /// Theme is the first member, so it is the value that default(AppearanceType) yields.
    /// </summary>
    Theme,      // テーマ色
    Monochrome, // モノクローム
    AutoColoration,   // 自動色付け
    AutoGradient,     // 自動グラデーション
    Manual            // 手動指定色
}
