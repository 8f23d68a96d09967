namespace RalnoBex;

/// <summary>
/// 明るさ種別を表す列挙型
/// </summary>
public enum LuminanceMode
{
    /// <summary>自動</summary>
    Auto,
    /// <summary>明るい</summary>
    Light,
    /// <summary>暗い</summary>
    Dark
}
