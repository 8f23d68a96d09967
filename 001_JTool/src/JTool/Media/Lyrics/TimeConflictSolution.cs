/*
 * Lists four time-conflict choices; the whole enum is marked obsolete.
 */
using System;

namespace JTool.Media.Lyrics;

[Obsolete("Deprecated. For now, only AutoAdjust should be used.")]
public enum TimeConflictSolution
{
    AutoAdjust,
    AdjustToEarlier,
    AdjustToLater,
    Overwrite
}
