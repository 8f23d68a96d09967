/*
 * Samples the current process's CPU share, thread count, private memory and disk I/O rate on a
 * five-second timer, exposing each as a number plus formatted text for binding. The four
 * Is...Shown flags and the SystemUsageFilter flags enum mirror each other. Toggling a flag edits
 * the enum, whose handler rewrites all four flags and then starts the timer, or stops it once no
 * flag remains. Each tick reads only the metrics whose flag is set.
 */
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace RalnoBex.ViewModels;

public partial class DebugModel : ObservableObject {
    /// <summary>
    /// -1 marks a metric not yet sampled; the text fields stay unset until the first sample
    /// triggers their change handler.
    /// </summary>
    [ObservableProperty] private float _cpuUsage = -1f;
    [ObservableProperty] private string _cpuUsageText;
    [ObservableProperty] private int _threadCount = -1;
    [ObservableProperty] private string _threadCountText;
    [ObservableProperty] private float _memoryUsage = -1f;
    [ObservableProperty] private string _memoryUsageText;
    [ObservableProperty] private float _diskIo = -1f;
    [ObservableProperty] private string _diskIoText;

    [ObservableProperty] private bool _isCpuUsageShown;
    [ObservableProperty] private bool _isThreadCountShown;
    [ObservableProperty] private bool _isMemoryUsageShown;
    [ObservableProperty] private bool _isDiskIoShown;

    [ObservableProperty] private bool _outputLog;
    [ObservableProperty] private SystemUsageType _systemUsageFilter;

    /// <summary>
    /// AutoReset keeps Elapsed firing every 5000 ms until OnSystemUsageFilterChanged stops the
    /// timer.
    /// </summary>
    private readonly System.Timers.Timer TIMER = new() { Interval = 5000, AutoReset = true };
    private static readonly Process PROC = Process.GetCurrentProcess();
    /// <summary>
    /// Lazy defers creating each counter until its metric is first read; all instances share these
    /// counters, which are keyed by the process name.
    /// </summary>
    private static readonly Lazy<PerformanceCounter> CPU = new(() => new PerformanceCounter("Process", "% Processor Time", PROC.ProcessName));
    private static readonly Lazy<PerformanceCounter> RAM = new(() => new PerformanceCounter("Process", "Private Bytes", PROC.ProcessName));
    private static readonly Lazy<PerformanceCounter> DISK = new(() => new PerformanceCounter("Process", "IO Data Bytes/sec", PROC.ProcessName));

    public DebugModel() {
        TIMER.Elapsed += (s, e) => { UpdateSystemUsageValues(); };
    }

    #region With value

    partial void OnCpuUsageChanged(float value) {
        CpuUsageText = $"{value:F0}%";
    }

    partial void OnThreadCountChanged(int value) {
        ThreadCountText = value.ToString();
    }

    partial void OnMemoryUsageChanged(float value) {
        MemoryUsageText = value.ToHumanReadableBytes(0);
    }

    partial void OnDiskIoChanged(float value) {
        DiskIoText = value.ToHumanReadableBytes(0) + "/s";
    }

    partial void OnIsCpuUsageShownChanged(bool value) {
        ChangeFlagOfUsageFilter(SystemUsageType.Cpu, value);
    }

    partial void OnIsThreadCountShownChanged(bool value) {
        ChangeFlagOfUsageFilter(SystemUsageType.Thread, value);
    }

    partial void OnIsMemoryUsageShownChanged(bool value) {
        ChangeFlagOfUsageFilter(SystemUsageType.Memory, value);
    }

    partial void OnIsDiskIoShownChanged(bool value) {
        ChangeFlagOfUsageFilter(SystemUsageType.Disk, value);
    }

    partial void OnSystemUsageFilterChanged(SystemUsageType value) {
        // The setters re-enter ChangeFlagOfUsageFilter, but the rebuilt enum equals the current
        // value, so no further change fires. For example, clearing the CPU flag on Cpu|Memory
        // leaves Memory and the timer keeps running, while clearing Memory as well gives None.
        IsCpuUsageShown = value.HasFlag(SystemUsageType.Cpu);
        IsDiskIoShown = value.HasFlag(SystemUsageType.Disk);
        IsMemoryUsageShown = value.HasFlag(SystemUsageType.Memory);
        IsThreadCountShown = value.HasFlag(SystemUsageType.Thread);
        if (value is SystemUsageType.None) {
            TIMER.Stop();
            return;
        }
        TIMER.Start();
    }

    #endregion

    #region Method

    public void UpdateSystemUsageValues() {
        if (IsCpuUsageShown) {
            // The counter sums time over all cores, so a reading of 200 on four cores is shown as
            // 50%.
            CpuUsage = CPU.Value.NextValue() / Environment.ProcessorCount;
        }

        if (IsThreadCountShown) {
            // Refresh drops cached process data so the thread count is current.
            PROC.Refresh();
            ThreadCount = PROC.Threads.Count;
        }

        if (IsMemoryUsageShown) {
            MemoryUsage = RAM.Value.NextValue();
        }

        if (IsDiskIoShown) {
            DiskIo = DISK.Value.NextValue();
        }
    }

    private void ChangeFlagOfUsageFilter(SystemUsageType flag, bool hasFlag) {
        // OR sets the bit and AND with its complement clears it; for example, Cpu|Disk with Disk
        // cleared gives Cpu.
        SystemUsageFilter = hasFlag ? SystemUsageFilter | flag : SystemUsageFilter & ~flag;
    }

    public void WriteLog(string level, string source, string action, string log) {
        // Logging is opt-in, and nothing is written while OutputLog is false.
        if (!OutputLog)
            return;

        // One tab-separated line per record in RalnoBex.log beside the program.
        System.IO.File.AppendAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "RalnoBex.log"),
            $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}\t{level}\t{source}\t{action}\t{log}{Environment.NewLine}");
    }

    [RelayCommand]
    public static void ForceGarbageCollect() {
        GC.Collect();
        Global.Model.Popup("GarbageCollectedStatus", NotifierEventType.Debug, NotifyType.Success);
    }

    #endregion
}
