/*
 * Keeps one current segment per element type, serves chunk requests from it, and swaps in a fresh
 * segment when it is exhausted. The pools for ConcurrentArraySegment<TData> and its chunk wrapper
 * must be initialized before Instance is first touched, because the constructor already draws from
 * them.
 */
using System.Diagnostics;

namespace PelraTro.ObjectPool
{
    public class ConcurrentArraySegmentManager<TData>
    {
        private volatile ConcurrentArraySegment<TData> arraySegment;
        private readonly object arraySegmentSwapSyncRoot = new object();

        private ConcurrentArraySegmentManager()
        {
            arraySegment = DirtyPoolHelper.Get<ConcurrentArraySegment<TData>>();
            arraySegment.Reset(true);
        }

        public ConcurrentArraySegment<TData>.ArrayChunkWrapper GetArrayChunk(int chunkLength)
        {
            var segment = arraySegment;

            ConcurrentArraySegment<TData>.ArrayChunkWrapper chunk;
            // Retries on whichever segment is current. The lock and the equality check let only
            // the first thread that saw this segment fail replace it, while the others pick up the
            // replacement.
            while (!segment.TryGetArrayChunk(chunkLength, out chunk, out var tooLarge))
            {
                lock (arraySegmentSwapSyncRoot)
                {
                    if (segment == arraySegment)
                    {
                        if (!tooLarge)
                        {
                            arraySegment = DirtyPoolHelper.Get<ConcurrentArraySegment<TData>>();
                            arraySegment.Reset(true);
                        }
                        else
                        {
                            Trace.TraceWarning("!!!!!!!! Too large ArrayChunkWrapper requested: Count={0} -> create new BIG array in LOH ({1})", chunkLength, typeof(TData));

                            // A request larger than a default segment gets a segment sized exactly
                            // to it. That segment is created outside the pool and flagged so it is
                            // not pooled on return.
                            arraySegment = ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<TData>>.Instance.CreateObject(() => new ConcurrentArraySegment<TData>(chunkLength));
                            arraySegment.Reset(true);
                        }
                    }

                    segment = arraySegment;
                }
            }

            return chunk;
        }

        public static ConcurrentArraySegmentManager<TData> Instance = new ConcurrentArraySegmentManager<TData>();
    }
}
