/*
 * Reads reflected methods: their type name, and whether a special-name method is a property
 * getter, setter or static type initializer, judged by name.
 */
using System.Diagnostics;
using System.Reflection;

namespace System.Reflection;

/// <summary>
/// Extension methods for <see cref="MethodBase"/>.
/// </summary>
[DebuggerStepThrough]
public static class MethodBaseExtension
{
    /// <summary>
    /// When ReflectedType is null, falls back to the runtime type of the MethodBase object itself.
    /// </summary>
    public static string TypeName(this MethodBase m)
        => m.ReflectedType?.Name ?? m.GetType().Name;

    public static string PropertyName(this MethodBase m)
    {
        if (m == default || !m.IsSpecialName || string.IsNullOrWhiteSpace(m.Name))
            return null;
        if (!IsGetter(m) && !IsSetter(m))
            return null;

        var name = m.Name;
        // Drops the four-character "get_" or "set_" prefix, so "get_Count" gives "Count".
        return name[4..];
    }

    public static bool IsGetter(this MethodBase m)
        => m.IsSpecialName && m.Name.StartsWith("get_");

    public static bool IsSetter(this MethodBase m)
        => m.IsSpecialName && m.Name.StartsWith("set_");

    public static bool IsTypeInitializer(this MethodBase m)
        => m.IsSpecialName && m.Name == ".cctor";
}
