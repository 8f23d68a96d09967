using System;

namespace RalnoBex;

/// <summary>
/// システム監視項目を表す列挙型
/// </summary>
[Flags]
public enum SystemUsageType
{
    /// <summary>無効</summary>
    None = 0,
    /// <summary>CPU使用率</summary>
    Cpu = 1 << 0,
    /// <summary>スレッド数</summary>
    Thread = 1 << 1,
    /// <summary>メモリ使用率</summary>
    Memory = 1 << 2,
    /// <summary>ディスク使用率</summary>
    Disk = 1 << 3,
    /// <summary>すべて (CPU, スレッド数, メモリ使用率, ディスク使用率)</summary>
    All = 0b_1111
}
