using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace System.IO;

/// <summary>
/// Adds extension methods for file writing.
/// </summary>
[CLSCompliant(false)]
public static class FileExtension
{
    #region -- Writes (Sync) --

    /// <inheritdoc cref="WriteAllBytesSafelyAsync(string, byte[], string, CancellationToken)"/>
    public static void WriteAllBytesSafely(string path, byte[] bytes, string backup = null)
        => WriteEverythingSafely(path, backup, p => File.WriteAllBytes(p, bytes));

    /// <inheritdoc cref="WriteAllLinesSafelyAsync(string, IEnumerable{string}, string, Encoding, CancellationToken)"/>
    public static void WriteAllLinesSafely(string path, IEnumerable<string> contents, string backup = null, Encoding encoding = null)
        => WriteEverythingSafely(path, backup, p => File.WriteAllLines(p, contents, encoding ?? DEF_ENC));

    /// <inheritdoc cref="WriteAllTextSafelyAsync(string, string, string, Encoding, CancellationToken)"/>
    public static void WriteAllTextSafely(string path, string contents, string backup = null, Encoding encoding = null)
        => WriteEverythingSafely(path, backup, p => File.WriteAllText(p, contents, encoding ?? DEF_ENC));

    /// <summary>
    /// Writes everything to the specified path after writing to a temporary file and replacing.
    /// </summary>
    /// <param name="path">The file to write to.</param>
    /// <param name="backup">The name of the file used to create a backup of the replaced file.</param>
    /// <param name="write">The action to write file.</param>
    private static void WriteEverythingSafely(string path, string backup, Action<string> write)
    {
        // The data goes to a ".tmp" sibling first, so a failed write never leaves the target half
        // written. Any earlier file with that name is overwritten.
        var tmp = path + ".tmp";

        write(tmp);

        // This runs only after write has finished. If the write throws, the target file stays
        // untouched and the temp file may be left behind.
        MoveOrReplace(tmp, path, backup);

        // Clear temp file
        try { File.Delete(tmp); } catch { /* Nothing I can do */ }
    }




    /* Async */

    /// <inheritdoc cref="File.WriteAllBytesAsync(string, byte[], CancellationToken)"/>
    /// <param name="token"><inheritdoc cref="File.WriteAllBytesAsync(string, byte[], CancellationToken)" path="/param[@name='cancellationToken']"/></br></param>
    public static async Task WriteAllBytesSafelyAsync(string path, byte[] bytes, string backup = null, CancellationToken token = default)
        => await WriteEverythingSafelyAsync(path, backup, p => File.WriteAllBytesAsync(p, bytes, token));

    /// <inheritdoc cref="File.WriteAllLinesAsync(string, IEnumerable{string}, Encoding, CancellationToken)"/>
    /// <param name="token"><inheritdoc cref="File.WriteAllLinesAsync(string, IEnumerable{string}, Encoding, CancellationToken)" path="/param[@name='cancellationToken']"/></br></param>
    public static async Task WriteAllLinesSafelyAsync(string path, IEnumerable<string> contents, string backup = null, Encoding encoding = null, CancellationToken token = default)
        => await WriteEverythingSafelyAsync(path, backup, p => File.WriteAllLinesAsync(p, contents, encoding ?? DEF_ENC, token));

    /// <inheritdoc cref="File.WriteAllTextAsync(string, string, Encoding, CancellationToken)"/>
    /// <param name="token"><inheritdoc cref="File.WriteAllTextAsync(string, string, Encoding, CancellationToken)" path="/param[@name='cancellationToken']"/></br></param>
    public static async Task WriteAllTextSafelyAsync(string path, string contents, string backup = null, Encoding encoding = null, CancellationToken token = default)
        => await WriteEverythingSafelyAsync(path, backup, p => File.WriteAllTextAsync(p, contents, encoding ?? DEF_ENC, token));

    /// <inheritdoc cref="WriteEverythingSafely(string, string, Action{string})"/>
    private static async Task WriteEverythingSafelyAsync(string path, string backup, Func<string, Task> write)
    {
        var tmp = path + ".tmp";

        // The temp file has to be fully written before the swap. If the token cancels the write,
        // the exception skips the replace.
        await write(tmp);

        MoveOrReplace(tmp, path, backup);

        // Clear temp file
        try { File.Delete(tmp); } catch { /* Nothing I can do */ }
    }

    #endregion




    private static readonly Encoding DEF_ENC = Encoding.UTF8;



    /// <summary>
    /// Moves a specified file to a new location, providing the option to specify a new file name and replace the file if it exists.
    /// </summary>
    /// <param name="source">The name of the file to move. Can include a relative or absolute path.</param>
    /// <param name="destination">The location to move the file. This cannot be a directory and it can include a different file name than source.</param>
    /// <param name="backup">The name of the file that should be used to create a back up of the file being replaced.</param>
    /// <param name="ignore">true to ignore any errors that occur during the move operation; otherwise, false.</param>
    public static void MoveOrReplace(string source, string destination, string backup, bool ignore = false)
    {
        // File.Replace needs an existing destination, so a new target is created with a plain move
        // instead. Between the check and the move another process can create the file.
        if (!File.Exists(destination))
            File.Move(source, destination);
        else
            File.Replace(source, destination, backup, ignore);
    }
}
