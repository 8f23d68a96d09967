namespace System;

/// <summary>
/// Adds extension methods for the <see cref="TimeSpan"/> structure.
/// </summary>
public static class TimeSpanExtension
{
    /// <summary>
    /// Gets the value of the current <see cref="TimeSpan"/> structure expressed in whole and fractional centiseconds.
    /// </summary>
    public static double TotalCentiseconds(this TimeSpan t)
        => t.TotalMilliseconds * 0.1;

    /// <summary>
    /// Returns a <see cref="TimeSpan"/> that represents a specified number of centiseconds.
    /// </summary>
    public static TimeSpan FromCentiseconds(double value)
        => TimeSpan.FromMilliseconds(value * 10d);
}
