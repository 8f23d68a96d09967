/*
 * Stores per-key audio metadata (a tag bitrate, a bitrate and a peak value) in a local SQLite file
 * through direct native calls, and stamps each row with the Unix time it was last written or read.
 * The constructor opens the file and creates the table and its index on Touch. GetCache,
 * InsertCache and CleanupOldRecords then each prepare, run and finalize their own statement
 * against the shared handle. A successful read refreshes the row's Touch, so CleanupOldRecords
 * removes rows neither inserted nor read within the given number of days. Dispose closes the
 * handle once.
 */
namespace RalnoBex.Caches;

public class SqliteCache : IDisposable
{
    private const string DB_FILE = "QualeLix.jcdb";
    private const int SQLITE_OK = 0;
    private const int SQLITE_ROW = 100;
    private const int SQLITE_DONE = 101;
    /// <summary>
    /// Passed as the destructor argument so SQLite copies bound text before the bind call returns.
    /// </summary>
    private const nint SQLITE_TRANSIENT = -1;

    private readonly nint DB_PTR;
    private bool disposedValue;

    public bool IsSupported => DB_PTR != 0;
    public bool IsDisposed { get; private set; } = false;

    public SqliteCache()
    {
        if (NativeMethods.sqlite3_open(DB_FILE, out DB_PTR) == SQLITE_OK)
        {
            // The index on Touch serves the Touch range filter in CleanupOldRecords.
            string init = "PRAGMA journal_mode=WAL; " +
                           "CREATE TABLE IF NOT EXISTS Metadata (Key TEXT PRIMARY KEY, TagKbps INTEGER, Kbps INTEGER, Peak REAL, Touch INTEGER); " +
                           "CREATE INDEX IF NOT EXISTS idx_touch ON Metadata(Touch);";
            _ = ExecuteSql(init);
        }
    }

    ~SqliteCache()
    {
        Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!IsDisposed)
        {
            _ = NativeMethods.sqlite3_close(DB_PTR);
            IsDisposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The cutoff is now minus days, in Unix seconds; with days = 365, any row whose Touch is older
    /// than a year is deleted. Returns the sqlite3_exec result code, which is 0 on success.
    /// </summary>
    public int CleanupOldRecords(int days = 365)
    {
        string sql = "DELETE FROM Metadata WHERE Touch < " + DateTimeOffset.UtcNow.AddDays(-days).ToUnixTimeSeconds().ToString();
        return ExecuteSql(sql);
    }

    public (int, int, double)? GetCache(string key)
    {
        string sql = "SELECT TagKbps, Kbps, Peak FROM Metadata WHERE Key = ?";
        if (NativeMethods.sqlite3_prepare_v2(DB_PTR, sql, -1, out nint stmt, 0) != SQLITE_OK) return null;
        _ = NativeMethods.sqlite3_bind_text(stmt, 1, key, -1, SQLITE_TRANSIENT);
        if (NativeMethods.sqlite3_step(stmt) == SQLITE_ROW)
        {
            (int, int, double)? res = (NativeMethods.sqlite3_column_int(stmt, 0),
                             NativeMethods.sqlite3_column_int(stmt, 1),
                             NativeMethods.sqlite3_column_double(stmt, 2));
            // Finalizing before TouchCache ends this read statement before the update runs on the
            // same handle.
            _ = NativeMethods.sqlite3_finalize(stmt);
            if(res.HasValue) TouchCache(key);
            return res;
        }
        _ = NativeMethods.sqlite3_finalize(stmt);
        return null;
    }

    public bool InsertCache(string key, int tag, int kbps, double peak)
    {
        // The positional values rely on the column order Key, TagKbps, Kbps, Peak, Touch, and an
        // existing key is replaced whole.
        string sql = "INSERT OR REPLACE INTO Metadata VALUES (?, ?, ?, ?, ?)";
        if (NativeMethods.sqlite3_prepare_v2(DB_PTR, sql, -1, out nint stmt, 0) != SQLITE_OK) return false;

        try
        {
            _ = NativeMethods.sqlite3_bind_text(stmt, 1, key, -1, SQLITE_TRANSIENT);
            _ = NativeMethods.sqlite3_bind_int(stmt, 2, tag);
            _ = NativeMethods.sqlite3_bind_int(stmt, 3, kbps);
            _ = NativeMethods.sqlite3_bind_double(stmt, 4, peak);
            _ = NativeMethods.sqlite3_bind_int64(stmt, 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds());

            return NativeMethods.sqlite3_step(stmt) == SQLITE_DONE;
        }
        finally { _ = NativeMethods.sqlite3_finalize(stmt); }
    }

    private void TouchCache(string key)
    {
        string sql = "UPDATE Metadata SET Touch = ? WHERE Key = ?";
        if (NativeMethods.sqlite3_prepare_v2(DB_PTR, sql, -1, out nint stmt, 0) != SQLITE_OK) return;

        try
        {
            _ = NativeMethods.sqlite3_bind_int64(stmt, 1, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            _ = NativeMethods.sqlite3_bind_text(stmt, 2, key, -1, SQLITE_TRANSIENT);
            _ = NativeMethods.sqlite3_step(stmt);
        }
        finally { _ = NativeMethods.sqlite3_finalize(stmt); }
    }

    private int ExecuteSql(string sql) => NativeMethods.sqlite3_exec(DB_PTR, sql, IntPtr.Zero, IntPtr.Zero, out _);
}
