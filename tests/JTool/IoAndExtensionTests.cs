/*
 * Tests for the FileExtension write-and-replace helpers, EnsureSeekable, and the MethodBase,
 * Thread and TimeSpan extensions. The file tests work inside a TempDir, whose indexer returns a
 * path inside it and which is cleaned up on dispose. The reflection test looks up the private
 * static members declared in this class.
 */
using System.Reflection;

namespace Tests;

public class IoAndExtensionTests
{
    [Fact]
    public void SafeWriteReplacesAndBacksUp()
    {
        using var dir = new TempDir();
        var path = dir["a.txt"];
        FileExtension.WriteAllTextSafely(path, "one");
        // The first write creates the file without a backup. The second write passes a backup
        // path, so the old content, "one", ends up there.
        FileExtension.WriteAllTextSafely(path, "two", dir["a.bak"]);

        Assert.Equal("two", File.ReadAllText(path));
        Assert.Equal("one", File.ReadAllText(dir["a.bak"]));
        // Only the target and its backup are left, so the replace leaves no temporary file behind.
        Assert.Equal(["a.bak", "a.txt"], Directory.GetFiles(dir.Path).Select(Path.GetFileName).Order());
    }

    [Fact]
    public async Task SafeWriteAsyncReplacesAndBacksUp()
    {
        using var dir = new TempDir();
        var path = dir["a.txt"];
        await FileExtension.WriteAllLinesSafelyAsync(path, ["x", "y"]);
        // The lines overload and the bytes overload back each other up the same way, and no path
        // plus ".tmp" survives the async write.
        await FileExtension.WriteAllBytesSafelyAsync(path, "z"u8.ToArray(), dir["a.bak"]);

        Assert.Equal("z", File.ReadAllText(path));
        Assert.Equal(["x", "y"], File.ReadAllLines(dir["a.bak"]));
        Assert.False(File.Exists(path + ".tmp"));
    }

    [Fact]
    public void MoveOrReplaceMovesOrReplaces()
    {
        using var dir = new TempDir();
        File.WriteAllText(dir["s1"], "1");
        File.WriteAllText(dir["s2"], "2");
        // The first call moves s1 to d because d does not exist yet. The second finds d and
        // replaces it with s2, after which only d is left.
        FileExtension.MoveOrReplace(dir["s1"], dir["d"], null!);
        FileExtension.MoveOrReplace(dir["s2"], dir["d"], null!);

        Assert.Equal("2", File.ReadAllText(dir["d"]));
        Assert.Equal(["d"], Directory.GetFiles(dir.Path).Select(Path.GetFileName));
    }

    /// <summary>
    /// A MemoryStream that reports it cannot seek and records when it is disposed. This makes
    /// EnsureSeekable take its copying path, and lets the test see the source being disposed.
    /// </summary>
    sealed class OneWayStream(byte[] data) : MemoryStream(data)
    {
        public bool Disposed;
        public override bool CanSeek => false;
        protected override void Dispose(bool disposing) { Disposed = true; base.Dispose(disposing); }
    }

    [Fact]
    public void EnsureSeekableCopiesOnlyOneWayStreams()
    {
        var seekable = new MemoryStream();
        // A stream that can already seek comes back as the same instance.
        Assert.Same(seekable, seekable.EnsureSeekable());

        var oneWay = new OneWayStream("data"u8.ToArray());
        using var copy = oneWay.EnsureSeekable();
        // The one-way source is copied into a seekable stream and then disposed. Reading the copy
        // gives "data", so the copy starts at position 0.
        Assert.True(copy.CanSeek && oneWay.Disposed);
        Assert.Equal("data", new StreamReader(copy).ReadToEnd());
    }

    static int Prop => 0;
    static void Method() { }

    [Fact]
    public void MethodBaseNamesProperties()
    {
        var getter = typeof(IoAndExtensionTests).GetProperty(nameof(Prop), BindingFlags.NonPublic | BindingFlags.Static)!.GetMethod!;
        var setter = typeof(List<int>).GetProperty("Capacity")!.SetMethod!;
        var method = typeof(IoAndExtensionTests).GetMethod(nameof(Method), BindingFlags.NonPublic | BindingFlags.Static)!;
        // The targets are a property getter, the setter of List<int>.Capacity, a plain method and
        // the static constructor of Cctor.
        var cctor = typeof(Cctor).TypeInitializer!;

        Assert.Equal(("Prop", true, false), (getter.PropertyName(), getter.IsGetter(), getter.IsSetter()));
        Assert.Equal(("Capacity", true), (setter.PropertyName(), setter.IsSetter()));
        // A method that is not an accessor has no property name.
        Assert.Null(method.PropertyName());
        Assert.True(cctor.IsTypeInitializer());
        Assert.False(method.IsTypeInitializer());
        // TypeName returns the short name of the type that declares the method.
        Assert.Equal(nameof(IoAndExtensionTests), method.TypeName());
    }

    /// <summary>
    /// The static field initializer gives Cctor a static constructor, so its TypeInitializer is not
    /// null.
    /// </summary>
    static class Cctor { static readonly int X = Environment.ProcessorCount; public static int Y => X; }

    /// <summary>
    /// An unnamed thread is shown as its managed id, and both thread-pool worker names become
    /// "Worker" followed by the id. Any other name is returned unchanged.
    /// </summary>
    [Theory]
    [InlineData(null, "{0}")]
    [InlineData(".NET TP Worker", "Worker {0}")]
    [InlineData(".NET ThreadPool Worker", "Worker {0}")]
    [InlineData("UI", "UI")]
    public void ThreadGetName(string? name, string expected)
    {
        var thread = new Thread(() => { }) { Name = name };
        Assert.Equal(string.Format(expected, thread.ManagedThreadId), thread.GetName());
    }

    [Fact]
    public void TimeSpanCentiseconds()
    {
        // 1.5 seconds is 150 centiseconds, and 250 centiseconds convert back to 2.5 seconds.
        Assert.Equal(150, TimeSpan.FromSeconds(1.5).TotalCentiseconds());
        Assert.Equal(TimeSpan.FromSeconds(2.5), TimeSpanExtension.FromCentiseconds(250));
    }
}
