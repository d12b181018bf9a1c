/*
 * Hands out windows of one large preallocated array to many threads without locking. A segment
 * carves chunks by atomically advancing an offset and counts how many chunks are outstanding. Once
 * a request fails for lack of room, the segment is marked filled, and when the last outstanding
 * chunk comes back the segment returns itself to its pool. Each chunk is a pooled
 * ArrayChunkWrapper that indexes into the shared array and hands its range back on Dispose. If the
 * pool refuses a segment, a static flag makes the next Reset for this element type run a garbage
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace PelraTro.ObjectPool
{
    public class ConcurrentArraySegment<TData> : PoolableDirtyObject<ConcurrentArraySegment<TData>>
    {
        /// <summary>
        /// Capacity used when Initialize has not set a positive value.
        /// </summary>
        private const int MinElementCount = 100000;
        private static int customMinElementCount;

        /// <summary>
        /// Next free position. It keeps growing past the array length after a failed request, so
        /// later requests on this segment also fail until Reset.
        /// </summary>
        private long currentOffset;
        private readonly TData[] innerArray;

        /// <summary>
        /// Chunks handed out and not yet returned.
        /// </summary>
        private long chunksOutside;
        private long filled;
        /// <summary>
        /// Static, so it is shared by all segments of the same TData. It is set when the pool
        /// refuses a segment and consumed by the next Reset.
        /// </summary>
        private static long performGc;

        public static void Initialize(int minElementCount)
        {
            customMinElementCount = minElementCount;
        }
        
        public ConcurrentArraySegment()
            : this(customMinElementCount > 0 ? customMinElementCount : MinElementCount)
        {
        }

        public ConcurrentArraySegment(int capacity)
        {
            innerArray = new TData[capacity];
        }

        /// <summary>
        /// Prepares a segment taken from the pool and must run before TryGetArrayChunk. Clearing
        /// zeroes the whole array so new chunks start with default values.
        /// </summary>
        public void Reset(bool clearArraySegment)
        {
            currentOffset = 0;

            chunksOutside = 0;
            filled = 0;

            if (clearArraySegment)
            {
                Array.Clear(innerArray, 0, innerArray.Length);
            }

            // Takes the flag atomically, so one request leads to only one collection.
            if (Interlocked.CompareExchange(ref performGc, 0, 1) == 1)
            {
                Trace.WriteLine("!!! GC call from ConcurrentArraySegment");
                GC.Collect();
            }
        }

        /// <summary>
        /// Interlocked.Add returns the offset after the reservation, so the chunk starts at offset
        /// - chunkLength. Example: with capacity 100000 and offset 99990, a request of 20 reaches
        /// 100010 and fails, while a request of 10 reaches 100000 and starts at 99990. tooLarge
        /// means no segment of this capacity could ever serve the request.
        /// </summary>
        public bool TryGetArrayChunk(int chunkLength, out ArrayChunkWrapper chunk, out bool tooLarge)
        {
            int offset = (int) Interlocked.Add(ref currentOffset, chunkLength);
            tooLarge = chunkLength > innerArray.Length;
            var ok = offset <= innerArray.Length;

            if (ok)
            {
                chunk = DirtyPoolHelper.Get<ArrayChunkWrapper>();
                chunk.Reset(this, offset - chunkLength, chunkLength);
                Interlocked.Increment(ref chunksOutside);
                return ok;
            }

            // If chunks are still out, this only marks the segment filled, and the last
            // ReturnChunk then hands it to the pool.
            if (Interlocked.Read(ref chunksOutside) > 0)
            {
                Interlocked.Exchange(ref filled, 1);
            }
            else
            {
                // With no chunks out, the CompareExchange lets just one failing caller return the
                // segment, so it is not enqueued twice.
                if (Interlocked.CompareExchange(ref filled, 1, 0) == 0 &&
                    !ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<TData>>.Instance.ReturnObject(this))
                {
                    Interlocked.Exchange(ref performGc, 1);
                }
            }

            chunk = null;
            return ok;
        }

        /// <summary>
        /// Runs when a chunk is returned. Once the segment is filled, the call that brings the
        /// count to zero returns it to the pool.
        /// </summary>
        private void ReturnChunk()
        {
            var remaining = Interlocked.Decrement(ref chunksOutside);

            if (Interlocked.Read(ref filled) == 1 && remaining == 0)
            {
                if (!ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<TData>>.Instance.ReturnObject(this))
                {
                    Interlocked.Exchange(ref performGc, 1);
                }
            }
        }

        /// <summary>
        /// Pooled view of length elements starting at largeArrayOffset in the root segment's array.
        /// version rises on every write through this wrapper and on dispose or return, so an
        /// enumerator taken earlier throws on its next step.
        /// </summary>
        public class ArrayChunkWrapper : PoolableDirtyObject<ArrayChunkWrapper>, IDisposable, IList<TData>
        {
            #region NestedTypes

            /// <summary>
            /// Struct enumerator that records version when created and reads elements through the
            /// checked indexer.
            /// </summary>
            private struct Enumerator : IEnumerator<TData>
            {
                private int index;
                private TData current;
                private readonly ArrayChunkWrapper arrayChunk;
                private readonly int enumVersion;

                public Enumerator(ArrayChunkWrapper arrayChunk)
                {
                    this.arrayChunk = arrayChunk;
                    index = 0;
                    enumVersion = arrayChunk.version;
                    current = default;
                }

                public void Dispose()
                {
                }

                public bool MoveNext()
                {
                    var chunk = arrayChunk;

                    // One check covers both a changed collection and the end of the chunk, and the
                    // rare path tells them apart.
                    if (enumVersion != chunk.version || index >= chunk.length)
                    {
                        return MoveNextRare();
                    }
                    else
                    {
                        current = chunk[index];
                        index++;
                        return true;
                    }
                }

                private bool MoveNextRare()
                {
                    if (enumVersion != arrayChunk.version)
                    {
                        throw new InvalidOperationException(string.Format("Collection {0} has been modified outside enumeration", arrayChunk.GetType()));
                    }

                    // Moves past the end so that repeated MoveNext calls keep returning false.
                    index = arrayChunk.length + 1;
                    current = default;

                    return false;
                }

                public void Reset()
                {
                    if (enumVersion != arrayChunk.version)
                    {
                        throw new InvalidOperationException(string.Format("Collection {0} has been modified outside enumeration", arrayChunk.GetType()));
                    }

                    index = 0;
                    current = default;
                }

                public TData Current => current;

                object System.Collections.IEnumerator.Current => Current;
            }

            #endregion

            private ConcurrentArraySegment<TData> arraySegmentRoot;
            private int largeArrayOffset;
            private int length;

            private int version;
            private bool disposed;

            //implicit requirements: offset >=0, chunkLength >= 0, not (offset + chunkLength) >= arraySegmentRoot.innerArray.Length
            public void Reset(ConcurrentArraySegment<TData> arraySegment, int offset, int chunkLength)
            {
                arraySegmentRoot = arraySegment;
                largeArrayOffset = offset;
                length = chunkLength;

                // Clearing disposed lets a wrapper reused from the pool be disposed again.
                disposed = false;
            }

            public int Length => length;

            /// <summary>
            /// InnerArray and InnerArrayOffset expose the shared backing array for bulk work, and
            /// writes made through them do not change version.
            /// </summary>
            public TData[] InnerArray => arraySegmentRoot.innerArray;

            public int InnerArrayOffset => largeArrayOffset;

            public int Version => version;

            public TData this[int index]
            {
                get
                {
                    if (index < 0 || index >= length)
                    {
                        throw new IndexOutOfRangeException("Индекс за пределами диапазона");
                    }

                    // Translates the chunk-local index into the shared array. For example, offset
                    // 500 and index 3 read element 503.
                    int globalIndex = largeArrayOffset + index;

                    return arraySegmentRoot.innerArray[globalIndex];
                }
                set
                {
                    version++;

                    if (index < 0 || index >= length)
                    {
                        throw new IndexOutOfRangeException("Индекс за пределами диапазона");
                    }

                    int globalIndex = largeArrayOffset + index;
                    arraySegmentRoot.innerArray[globalIndex] = value;
                }
            }

            public void Reverse()
            {
                version++;
                Array.Reverse(arraySegmentRoot.innerArray, largeArrayOffset, length);
            }

            public void Clear()
            {
                version++;
                Array.Clear(arraySegmentRoot.innerArray, largeArrayOffset, length);
            }

            /// <summary>
            /// Copies count elements between two chunks, which may sit on different segments, after
            /// checking both ranges. Only the target's version changes.
            /// </summary>
            public static void CopyTo(ArrayChunkWrapper sourceChunk, ArrayChunkWrapper targetChunk, int sourceStartIndex, int targetStartIndex, int count)
            {
                if (sourceStartIndex < 0 || sourceStartIndex >= sourceChunk.length)
                {
                    throw new IndexOutOfRangeException("sourceStartIndex");
                }

                if (sourceStartIndex + count > sourceChunk.length)
                {
                    throw new IndexOutOfRangeException("count");
                }

                if (targetStartIndex < 0 || targetStartIndex >= targetChunk.length)
                {
                    throw new IndexOutOfRangeException("targetStartIndex");
                }

                if (targetStartIndex + count > targetChunk.length)
                {
                    throw new IndexOutOfRangeException("count");
                }

                targetChunk.version++;
                Array.Copy(sourceChunk.arraySegmentRoot.innerArray, sourceChunk.largeArrayOffset + sourceStartIndex, targetChunk.arraySegmentRoot.innerArray, targetChunk.largeArrayOffset + targetStartIndex, count);
            }

            public IEnumerator<TData> GetEnumerator()
            {
                return new Enumerator(this);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public void Dispose()
            {
                // The guard makes a second Dispose do nothing, so the range is handed back only
                // once.
                if (disposed)
                    return;

                disposed = true;
                version++;
                ReturnToPool(false);
            }

            /// <summary>
            /// Runs on Dispose or RemoveReference, not on the finalizer path. It lowers the root's
            /// outstanding count and drops the root reference, so the pooled wrapper no longer
            /// points at the segment.
            /// </summary>
            protected override void BeforeReturnToPool()
            {
                version++;
                arraySegmentRoot.ReturnChunk();
                arraySegmentRoot = null;
            }

            int IList<TData>.IndexOf(TData item)
            {
                throw new NotImplementedException();
            }

            void IList<TData>.Insert(int index, TData item)
            {
                throw new NotImplementedException();
            }

            void IList<TData>.RemoveAt(int index)
            {
                throw new NotImplementedException();
            }

            TData IList<TData>.this[int index]
            {
                get => this[index];
                set => this[index] = value;
            }

            void ICollection<TData>.Add(TData item)
            {
                throw new NotImplementedException();
            }

            void ICollection<TData>.Clear()
            {
                Clear();
            }

            bool ICollection<TData>.Contains(TData item)
            {
                throw new NotImplementedException();
            }

            void ICollection<TData>.CopyTo(TData[] array, int arrayIndex)
            {
                version++;
                Array.Copy(arraySegmentRoot.innerArray, largeArrayOffset, array, arrayIndex, Length);
            }

            int ICollection<TData>.Count => Length;

            bool ICollection<TData>.IsReadOnly => true;

            bool ICollection<TData>.Remove(TData item)
            {
                throw new NotImplementedException();
            }

            IEnumerator<TData> IEnumerable<TData>.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
