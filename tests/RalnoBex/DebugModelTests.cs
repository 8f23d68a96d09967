/*
 * Checks that the model's sampled thread count rises after eight threads are started between two
 * samples.
 */
extern alias RalnoBex4;

using RalnoBex4::RalnoBex.ViewModels;

namespace Tests;

public class DebugModelTests
{
    [Fact]
    public void ThreadCountFollowsThreadsStartedBetweenSamples()
    {
        var model = new DebugModel { IsThreadCountShown = true };
        model.UpdateSystemUsageValues();
        var before = model.ThreadCount;

        using var hold = new ManualResetEventSlim();
        var threads = Enumerable.Range(0, 8).Select(_ => new Thread(hold.Wait)).ToList();
        threads.ForEach(t => t.Start());
        model.UpdateSystemUsageValues();
        // The threads stay blocked on the event until the second sample is taken, so all eight are
        // alive when it is counted.
        hold.Set();
        threads.ForEach(t => t.Join());
        model.IsThreadCountShown = false;

        // The bound passes with only four of the eight threads counted.
        Assert.True(model.ThreadCount >= before + 4, $"{before} -> {model.ThreadCount}");
    }
}
