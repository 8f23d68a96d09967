namespace RalnoBex;

/// <summary>
/// ランダムモードを表す列挙型
/// </summary>
public enum RandomMode
{
    /// <summary>連続再生</summary>
    Sequence,
    /// <summary>シャッフル</summary>
    Shuffle,
    /// <summary>自動プレイリストのランダム</summary>
    Random
}
