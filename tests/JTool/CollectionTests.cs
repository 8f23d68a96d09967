/*
 * Tests for CircularBuffer and the obsolete FixedSizeQueue when they are at capacity. They check
 * which end a full collection drops, how the indexer and the end operations read and remove items,
 * and which exceptions empty or out-of-range access throws. They also check how FixedSizeQueue
 * clamps and trims when its capacity changes. Each test builds its own collection, so no state is
 * shared between them.
 */
namespace Tests;

public class CollectionTests
{
    [Fact]
    public void CircularBufferKeepsTheNewestItems()
    {
        var buffer = new CircularBuffer<int>(3);
        foreach (var i in new[] { 1, 2, 3, 4 })
            buffer.Enqueue(i);
        // With capacity 3, enqueueing 1 to 4 drops 1, the oldest, and enumeration runs oldest to
        // newest. Dequeue then takes from the front (2) and Pop from the back (4), which leaves
        // only 3.
        Assert.Equal([2, 3, 4], buffer);
        Assert.Equal(2, buffer.Dequeue());
        Assert.Equal(4, buffer.Pop());
        Assert.Equal([3], buffer);
    }

    [Fact]
    public void CircularBufferOverwritesFromBothEnds()
    {
        var buffer = new CircularBuffer<int>(3);
        buffer.InsertFirst(1);                    // wraps to the array's end
        buffer.InsertFirst(2);
        buffer.InsertLast(3);
        // InsertFirst puts 2 before 1 and InsertLast appends 3, so the buffer now holds exactly
        // its capacity.
        Assert.Equal([2, 1, 3], buffer);

        buffer.InsertLast(4);                     // full: drops the first
        Assert.Equal([1, 3, 4], buffer);
        buffer.InsertFirst(5);                    // full: drops the last
        Assert.Equal([5, 1, 3], buffer);
        // Index 0 is the logical first item, not the first array slot, even after the writes have
        // wrapped.
        Assert.Equal((5, 1, 3), (buffer[0], buffer[1], buffer[2]));

        // Writing index 2 replaces the last item, so Last reads 9; removing both ends afterwards
        // leaves only the middle item, 1.
        buffer[2] = 9;
        Assert.Equal((5, 9), (buffer.First(), buffer.Last()));
        buffer.RemoveLast();
        buffer.RemoveFirst();
        Assert.Equal([1], buffer);
    }

    [Fact]
    public void EmptyCircularBufferThrows()
    {
        var buffer = new CircularBuffer<string>(2);
        // The removing operations throw InvalidOperationException on an empty buffer, while the
        // indexer throws IndexOutOfRangeException. The LINQ FirstOrDefault gives null because
        // enumeration yields nothing.
        Assert.Throws<InvalidOperationException>(() => buffer.Pop());
        Assert.Throws<InvalidOperationException>(() => buffer.Dequeue());
        Assert.Throws<InvalidOperationException>(() => buffer.RemoveFirst());
        Assert.Throws<IndexOutOfRangeException>(() => buffer[0]);
        Assert.Null(buffer.FirstOrDefault());
        buffer.Push("a");
        // After one Push, index 1 is checked against the count of 1, not the capacity of 2, so it
        // still throws.
        Assert.Throws<IndexOutOfRangeException>(() => buffer[1]);
        Assert.Throws<ArgumentOutOfRangeException>(() => new CircularBuffer<int>(0));
    }

#pragma warning disable CS0618 // FixedSizeQueue is obsolete but still part of the library.
    [Fact]
    public void FixedSizeQueueDropsTheOldest()
    {
        var queue = new FixedSizeQueue<int>(2);
        foreach (var i in new[] { 1, 2, 3 })
            queue.Enqueue(i);
        Assert.Equal([2, 3], queue);

        queue.Capacity = 0;                       // raised to 1
        // Shrinking to a capacity of 1 trims the queue to its newest item, 3, and the queue is
        // then full.
        Assert.Equal((1, true), (queue.Capacity, queue.IsFull));
        Assert.Equal([3], queue);

        queue.Capacity = 4;                       // two threads enqueue at once, then the last four stay
        var threads = new[] { new Thread(Fill), new Thread(Fill) };
        Array.ForEach(threads, t => t.Start());
        Array.ForEach(threads, t => t.Join());
        // The two concurrent fills only have to leave the queue working. These four enqueues push
        // out whatever the fills left behind, so the expected contents do not depend on how the
        // threads interleaved.
        foreach (var i in new[] { -1, -2, -3, -4 })
            queue.Enqueue(i);
        Assert.Equal([-1, -2, -3, -4], queue);

        void Fill()
        {
            for (var i = 0; i < 1_000_000; i++)
                queue.Enqueue(i);
        }
    }
#pragma warning restore CS0618
}
