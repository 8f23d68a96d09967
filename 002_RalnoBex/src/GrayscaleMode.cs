namespace RalnoBex;

/// <summary>
/// グレースケールの明るさを定義する列挙型
/// </summary>
internal enum GrayscaleMode
{
    /// <summary>
    /// Undefined is zero, so an unset GrayscaleMode reads as Undefined, not Darkest.
    /// </summary>
    Undefined,
    /// <summary>最も暗い状態</summary>
    Darkest,
    /// <summary>やや暗い状態</summary>
    Dark,
    /// <summary>やや明るい状態</summary>
    Bright,
    /// <summary>最も明るい状態</summary>
    Brightest,
}
