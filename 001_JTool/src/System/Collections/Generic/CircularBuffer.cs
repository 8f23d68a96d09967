using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Generic;

#pragma warning disable CS1591

/// <summary>
/// The data structure that uses a single, fixed-size buffer as if it were connected end-to-end.
/// </summary>
/// <typeparam name="T">Specifies the type of elements in the buffer.</typeparam>
public class CircularBuffer<T> : IEnumerable<T>
{
    /// <summary>
    /// _start is the array slot of element 0. _end is the slot the next InsertLast writes to, so
    /// when the buffer is full it equals _start.
    /// </summary>
    private int _start;
    private int _end;




    #region -- Constructor --

    /// <summary>
    /// Gets the maximum capacity of the buffer.
    /// </summary>
    public int Capacity => _buffer.Length;

    /// <summary>
    /// Gets loaded items count.
    /// </summary>
    public int Count { get; private set; }




    public CircularBuffer(int capacity)
    {
        if (capacity <= 0)
            throw new ArgumentOutOfRangeException(nameof(capacity), "Buffer size should be greater then 0.");

        _buffer = new T[capacity];
    }

    #endregion




    #region -- Accessors --

    /// <summary>
    /// Gets if buffer is empty.
    /// </summary>
    public bool IsEmpty => Count <= 0;

    /// <summary>
    /// Gets if buffer is full.
    /// </summary>
    public bool IsFull => Count >= Capacity;

    /// <summary>
    /// Gets or sets the element value at the specified index.
    /// </summary>
    /// <param name="index">The index you want to find.</param>
    /// <returns>
    /// The element value at the specified index.
    /// </returns>
    public T this[int index]
    {
        get
        {
            CheckIndexOutOfRange(index);

            return _buffer[ConvertIndex(index)];
        }
        set
        {
            CheckIndexOutOfRange(index);

            _buffer[ConvertIndex(index)] = value;
        }
    }

    /// <summary>
    /// Returns the item at the start of the buffer.
    /// </summary>
    public T First()
    {
        CheckBufferEmpty();

        return this[0];
    }

    /// <summary>
    /// Returns the item at the end of the buffer.
    /// </summary>
    public T Last()
    {
        CheckBufferEmpty();

        return this[Count - 1];
    }

    /// <summary>
    /// Returns the item at the start of the buffer or default if empty.
    /// </summary>
    public T FirstOrDefault()
        => IsEmpty ? default : this[0];

    /// <summary>
    /// Returns the item at the end of the buffer or default if empty.
    /// </summary>
    public T LastOrDefault()
        => IsEmpty ? default : this[Count - 1];

    #endregion




    #region -- Insert --

    public void InsertFirst(T item)
    {
        // InsertFirst steps back first, then writes. InsertLast writes first, then steps forward,
        // which keeps _end one past the last element.
        MoveIndex(ref _start, false);

        _buffer[_start] = item;

        // IsFull is checked before Count changes. When full, the newest item overwrote the oldest
        // at the other end, and both indexes are moved to the same slot.
        if (IsFull)
        {
            _end = _start;
        }
        else
            Count++;
    }

    public void InsertLast(T item)
    {
        _buffer[_end] = item;

        MoveIndex(ref _end, true);

        // When full, the write at _end overwrote the oldest item, so _start follows _end and Count
        // stays at Capacity.
        if (IsFull)
        {
            _start = _end;
        }
        else
            Count++;
    }

    #endregion




    #region -- Remove --

    public void RemoveFirst()
    {
        CheckBufferEmpty();

        // The removed slot keeps its value and is not cleared, so a reference stays alive until
        // that slot is overwritten.
        MoveIndex(ref _start, true);

        Count--;
    }

    public void RemoveLast()
    {
        CheckBufferEmpty();

        MoveIndex(ref _end, false);

        Count--;
    }

    #endregion




    #region -- Stack --

    /// <summary>
    /// Inserts an element at the end of the buffer.
    /// </summary>
    public void Push(T item) => InsertLast(item);

    /// <summary>
    /// Removes and returns the element at the end of the buffer.
    /// </summary>
    /// <returns>The element removed from the end of the buffer.</returns>
    public T Pop()
    {
        var item = Last();
        RemoveLast();
        return item;
    }

    #endregion




    #region -- Queue --

    /// <summary>
    /// Inserts an element at the end of the buffer.
    /// </summary>
    public void Enqueue(T item) => InsertLast(item);

    /// <summary>
    /// Removes and returns the element at the start of the buffer.
    /// </summary>
    /// <returns>The element removed from the start of the buffer.</returns>
    public T Dequeue()
    {
        var item = First();
        RemoveFirst();
        return item;
    }

    #endregion




    #region -- Private members --

    /// <summary>
    /// The buffer for this data structure.
    /// </summary>
    private readonly T[] _buffer;

    /// <summary>
    /// Calculates the array index form the buffer index.
    /// </summary>
    /// <param name="index">Buffer index.</param>
    /// <returns>Array index.</returns>
    private int ConvertIndex(int index)
    {
        // This wraps the logical index past the array end. For example, with Capacity 5, _start 3
        // and index 2, the slot is 3 + 2 - 5 = 0.
        return _start + (index < Capacity - _start ? index : index - Capacity);
    }

    /// <summary>
    /// Performs a check to see if the <see cref="CircularBuffer{T}"/> is empty.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// The <see cref="CircularBuffer{T}"/> is empty.
    /// </exception>
    private void CheckBufferEmpty()
    {
        if (IsEmpty)
            throw new InvalidOperationException("Buffer is empty.");
    }

    /// <summary>
    /// Performs a check to see if the <paramref name="index"/> is out of range.
    /// </summary>
    /// <param name="index">The index in <see cref="CircularBuffer{T}"/></param>
    /// <exception cref="IndexOutOfRangeException">
    /// The specified <paramref name="index"/> does not exist for this <see cref="CircularBuffer{T}"/>.
    /// </exception>
    private void CheckIndexOutOfRange(int index)
    {
        // Negative indexes are not rejected here.
        if (IsEmpty || index >= Count)
            throw new IndexOutOfRangeException("Specified index does not exist.");
    }

    /// <summary>
    /// Moves the <paramref name="index"/> forwards or backwards one step.
    /// </summary>
    /// <param name="index">The index to change.</param>
    /// <param name="forward"><see langword="true"/> to move forwards, or <see langword="false"/> to move backwards.</param>
    /// <remarks>
    /// The <paramref name="index"/> will change according to <paramref name="forward"/>
    /// and the constraints of the list size:
    /// <para><see langword="true"/> - If moving from the end of the list, it will move to the start.</para>
    /// <para><see langword="false"/> - If moving past the start of the list, it will move to the end.</para>
    /// </remarks>
    private void MoveIndex(ref int index, bool forward)
    {
        if (forward)
        {
            if (++index >= Capacity)
                index = 0;
        }
        else
        {
            // Stepping back from 0 wraps to Capacity - 1.
            if (index <= 0)
                index = Capacity;
            index--;
        }
    }

    #endregion




    #region -- Enumerator --

    public IEnumerator<T> GetEnumerator()
    {
        // Each step goes through the indexer, so the order runs from the first element to the
        // last.
        for (int i = 0; i < Count; i++)
            yield return this[i];
    }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion

}
