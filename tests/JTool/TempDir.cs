/*
 * Creates a uniquely named temporary folder on construction, builds paths inside it, and deletes
 * it recursively on Dispose.
 */
namespace Tests;

/// <summary>A temporary directory removed on Dispose.</summary>
public sealed class TempDir : IDisposable
{
    public string Path { get; } = Directory.CreateTempSubdirectory("jtool-").FullName;

    public string this[string name] => System.IO.Path.Combine(Path, name);

    public void Dispose() => Directory.Delete(Path, true);
}
