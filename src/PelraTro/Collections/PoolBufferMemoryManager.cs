/*
 * Backs a buffer with a chunk that Initialize takes from the shared ConcurrentArraySegmentManager
 * instance. Indexing, Clear and the raw array and offset all go through that chunk. Dispose
 * disposes the chunk and drops the reference, so a second Dispose does nothing.
 */
using PelraTro.ObjectPool;

namespace PelraTro.Collections;

public class PoolBufferMemoryManager<T> : IBufferMemoryManager<T>
{
    private ConcurrentArraySegment<T>.ArrayChunkWrapper arrayChunk = null!;

    public void Initialize(int capacity)
    {
        arrayChunk = ConcurrentArraySegmentManager<T>.Instance.GetArrayChunk(capacity);
    }

    public T this[int idx]
    {
        get => arrayChunk[idx];
        set => arrayChunk[idx] = value;
    }

    public T[] InnerArray => arrayChunk.InnerArray;
    public int InnerArrayOffset => arrayChunk.InnerArrayOffset;

    public void Clear()
    {
        arrayChunk.Clear();
    }

    public void Dispose()
    {
        if (arrayChunk == null)
            return;

        arrayChunk.Dispose();
        arrayChunk = null!;
    }
}
