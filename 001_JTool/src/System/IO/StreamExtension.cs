using System.IO;

namespace System.IO;

/// <summary>
/// Adds extension methods for the <see cref="Stream"/> class.
/// </summary>
public static class StreamExtension
{
    /// <summary>
    /// Ensures the stream is seekable, If it is not, it ensures that all of the data are loaded in memory.
    /// </summary>
    public static Stream EnsureSeekable(this Stream s)
    {
        if (s.CanSeek)
            return s;

        // A non-seekable source is copied fully into memory, so a large stream costs that much
        // memory.
        var ms = new MemoryStream();

        s.CopyTo(ms);
        ms.Position = 0;
        // The caller's stream is disposed and only the returned stream should be used afterwards.
        s.Dispose();

        return ms;
    }
}
