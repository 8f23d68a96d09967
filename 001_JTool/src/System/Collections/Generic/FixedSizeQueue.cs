using System;
using System.Collections.Generic;

namespace System.Collections.Generic;

/// <summary>
/// A queue that has a fixed length and drops the older one before adding a new item when the queue is full.
/// </summary>
/// <typeparam name="T">The data type stored in queue.</typeparam>
[Obsolete("Deprecated. Use CircularBuffer<T> instead.")]
public class FixedSizeQueue<T> : Queue<T>
{
    private const int Def_Capacity = 10;

    /// <summary>
    /// Maximum number of items in queue.
    /// </summary>
    public int Capacity
    {
        get => _capacity;
        set
        {
            // Values below 1 are raised to 1, and shrinking the capacity drops the oldest items at
            // once.
            if (value < 1)
                _capacity = 1;
            else
                _capacity = value;

            lock (LOCK)
            {
                while (Count > _capacity) Dequeue();
            }
        }
    }

    /// <summary>
    /// Gets if queue is full.
    /// </summary>
    public bool IsFull => Count >= _capacity;

    /// <summary>
    /// Gets if queue is empty.
    /// </summary>
    public bool IsEmpty => Count <= 0;

    /// <summary>
    /// Initialize a new instance of <see cref="FixedSizeQueue{T}"/> class.
    /// </summary>
    /// <param name="capacity">Initial queue capacity.</param>
    public FixedSizeQueue(int capacity = Def_Capacity) : base(capacity)
    {
        // This runs after the field initializers, so LOCK already exists when the setter locks on
        // it.
        Capacity = capacity;
    }

    private readonly object LOCK = new();
    private int _capacity = Def_Capacity;

    /// <summary>
    /// Adds an object to the end of the queue.
    /// </summary>
    /// <remarks>
    /// The item is removed from the queue when old items exit the queue.
    /// </remarks>
    public new void Enqueue(T item)
    {
        lock (LOCK)
        {
            base.Enqueue(item);
            while (Count > _capacity) Dequeue();
        }
    }
}
