/*
 * A fixed-capacity ring of T whose slots live in an IBufferMemoryManager that the caller supplies.
 * Add writes each item after the newest one. Once the write position wraps, Add overwrites the
 * oldest item and hands it back. Logical index 0 is the oldest item in Straight order and the
 * newest in Reversed order. Every mutation bumps a version number that the enumerator checks, so
 * changing the buffer during a foreach throws. CloneFast and InsertToBegin copy in bulk through
 * the manager's backing array and offset.
 */
using PelraTro.ObjectPool;

namespace PelraTro.Collections;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sets the order of logical indices: Straight runs from oldest to newest, Reversed from newest to
/// oldest.
/// </summary>
public enum BufferDirection
{
    Straight,
    Reversed
}

public class CircularBuffer<T> : IEnumerable<T>, IEnumerable, IDisposable
{
    private readonly int capacity;
    private IBufferMemoryManager<T>? bufferManager;
    /// <summary>
    /// Slot of the most recently written item, or -1 while the buffer is empty.
    /// </summary>
    private int pointer;
    private int size;
    private readonly BufferDirection bufferDirection;

    private int version;
    /// <summary>
    /// Set when the write position first wraps and kept until Clear; from then on every Add evicts
    /// an item and InsertToBegin is refused.
    /// </summary>
    private bool overridden;

    public CircularBuffer(int size, IBufferMemoryManager<T> bufferManager, BufferDirection bufferDirection = BufferDirection.Straight)
    {
        capacity = size;
        this.bufferManager = bufferManager;
        this.bufferDirection = bufferDirection;
        bufferManager.Initialize(capacity);

        this.size = 0;
        pointer = -1;
    }

    public int Count => size;
    public int Capacity => capacity;


    public int Version => version;

    public T this[int i]
    {
        get
        {
            if (i < 0 || i >= size)
                throw new IndexOutOfRangeException();
            var realIdx = GetRealIdx(i);
            return bufferManager![realIdx];
        }
        set
        {
            version++;

            if (i < 0 || i >= size)
                throw new IndexOutOfRangeException();
            var realIdx = GetRealIdx(i);
            bufferManager![realIdx] = value;
        }
    }

    /// <summary>
    /// Example with capacity 3: adding a, b and c fills slots 0 to 2 and returns false each time;
    /// adding d wraps pointer to 0, returns true with removedItem a, and index 0 then reads b.
    /// </summary>
    public bool Add(T item, out T removedItem)
    {
        version++;

        if (size < capacity)
            size++;

        if (++pointer >= capacity)
        {
            pointer = 0;
            overridden = true;
        }

        if (overridden)
            removedItem = bufferManager![pointer];
        else
            removedItem = default!;

        bufferManager![pointer] = item;

        return overridden;
    }

    /// <summary>
    /// Copies the items into slot 0 onward of the new storage in oldest-to-newest order, so the
    /// clone counts as not wrapped and its pointer is size-1. Example: with pointer 0 and slots
    /// [d,b,c], countLeft is 2, so slots 1 and 2 go to clone slots 0 and 1, and slot 0 goes to
    /// clone slot 2, giving [b,c,d]. An empty source copies nothing.
    /// </summary>
    public CircularBuffer<T> CloneFast(IBufferMemoryManager<T> newMemoryManager, int newCapacity)
    {
        if (newCapacity < size)
            throw new InvalidOperationException("newCapacity < size");

        var clone = new CircularBuffer<T>(newCapacity, newMemoryManager, bufferDirection);
        clone.size = size;
        clone.pointer = size - 1;

        var countLeft = 0;
        if (pointer < size - 1)
        {
            countLeft = size - pointer - 1;
            Array.Copy(bufferManager!.InnerArray, bufferManager.InnerArrayOffset + pointer + 1, clone.bufferManager!.InnerArray,
                    clone.bufferManager.InnerArrayOffset, countLeft);
        }
        if (pointer >= 0)
        {
            Array.Copy(bufferManager!.InnerArray, bufferManager.InnerArrayOffset, clone.bufferManager!.InnerArray,
                    clone.bufferManager.InnerArrayOffset + countLeft, pointer + 1);
        }
        return clone;
    }

    /// <summary>
    /// Only allowed before the first wrap, while items sit in slots 0 to size-1 in insertion order.
    /// Existing items shift up by count and the new ones take slots 0 to count-1, so they become
    /// the oldest. Example: [a,b] plus [x,y] gives [x,y,a,b] with pointer 3. All arguments are
    /// checked before a count of 0 returns early.
    /// </summary>
    public void InsertToBegin(ConcurrentArraySegment<T>.ArrayChunkWrapper toInsert, int fromIndex, int count)
    {
        if(overridden)
            throw new InvalidOperationException("Insertion to filled circular buffer");
        if(size + count > capacity)
            throw new IndexOutOfRangeException("count");
        if (fromIndex < 0 || fromIndex >= toInsert.Length)
            throw new IndexOutOfRangeException("fromIndex");
        if (fromIndex + count > toInsert.Length)
            throw new IndexOutOfRangeException("count");
        if (count == 0)
            return;

        version++;
        // Array.Copy handles the overlapping source and destination ranges here.
        Array.Copy(bufferManager!.InnerArray, bufferManager.InnerArrayOffset, bufferManager.InnerArray, bufferManager.InnerArrayOffset + count, size);
        Array.Copy(toInsert.InnerArray, toInsert.InnerArrayOffset + fromIndex, bufferManager.InnerArray, bufferManager.InnerArrayOffset, count);
        size += count;
        pointer += count;
    }

    public void Clear()
    {
        version++;
        // Resetting the wrap flag lets InsertToBegin be used again.
        overridden = false;
        bufferManager!.Clear();
        pointer = -1;
        size = 0;
    }

    public void Dispose()
    {
        version++;

        bufferManager?.Dispose();
        bufferManager = null;
    }

    public IEnumerator<T> GetEnumerator()
    {
        return new Enumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Maps a logical index to a slot. In Straight order, on a full buffer of 3 with pointer 0, i=0
    /// gives (0+0+1+3)%3=1, the oldest slot; in Reversed order, i=0 gives the pointer slot itself.
    /// Before wrapping, the pointer is size-1, so the same formula covers slots 0 to size-1.
    /// </summary>
    private int GetRealIdx(int i)
    {
        return ((bufferDirection == BufferDirection.Reversed ? pointer - i : pointer + i + 1) + size) % size;
    }

    private struct Enumerator : IEnumerator<T>
    {
        private int index;
        private T? current;

        private readonly CircularBuffer<T> circularBuffer;

        //version copy
        private readonly int enumVersion;

        public Enumerator(CircularBuffer<T> circularBuffer)
        {
            this.circularBuffer = circularBuffer;
            index = 0;
            enumVersion = circularBuffer.version;
            current = default;
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            var localCircularBuffer = circularBuffer;
            // The uint cast turns a negative index into a large value, so a single comparison
            // rejects both ends of the range.
            if ((enumVersion == localCircularBuffer.version) && ((uint)index < (uint)localCircularBuffer.size))
            {
                current = localCircularBuffer[index];
                ++index;
                return true;
            }

            return MoveNextRare();
        }

        private bool MoveNextRare()
        {
            if (enumVersion != circularBuffer.version)
            {
                throw new InvalidOperationException("Collection " + circularBuffer.GetType() +
                                                    " has been modified outside enumeration");
            }

            // Moves past the end so that further MoveNext calls keep returning false.
            index = circularBuffer.size + 1;
            current = default;
            return false;
        }

        public void Reset()
        {
            if (enumVersion != circularBuffer.version)
            {
                throw new InvalidOperationException("Collection " + circularBuffer.GetType() +
                                                    " has been modified outside enumeration");
            }
            index = 0;
            current = default;
        }

        public T Current => current!;
        object IEnumerator.Current => Current!;
    }
}
