using System.Diagnostics;

namespace System.Threading;

/// <summary>
/// Adds extension methods for the <see cref="Thread"/> class.
/// </summary>
[CLSCompliant(false)]
[DebuggerStepThrough]
public static class ThreadExtension
{
    /// <summary>
    /// Gets current thread's name or managed thread id if unset.
    /// </summary>
    /// <param name="t">A thread object.</param>
    /// <returns>Name string.</returns>
    public static string GetName(this Thread t)
    {
        // An unnamed thread is reported by its managed id.
        if (string.IsNullOrEmpty(t.Name))
            return t.ManagedThreadId.ToString();

        // Pool threads with these names are shown as "Worker <id>" so that workers can be told
        // apart.
        if (t.Name == ".NET ThreadPool Worker" || t.Name == ".NET TP Worker")
            return $"Worker {t.ManagedThreadId}";

        return t.Name;
    }
}
