namespace RalnoBex;

/// <summary>
/// トースト通知の種別を指定する列挙型
/// </summary>
public enum NotifyType
{
    /// <summary>既定</summary>
    Default,
    /// <summary>情報通知</summary>
    Information,
    /// <summary>成功通知</summary>
    Success,
    /// <summary>警告通知</summary>
    Warning,
    /// <summary>失敗通知</summary>
    Error
}
