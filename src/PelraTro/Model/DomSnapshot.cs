/*
 * Pooled snapshot of an order book: sorted bid and ask chunks, an unsorted bid/ask chunk, exchange
 * and security names, and the indexes of the largest bid and ask volume. Reset fills it after it
 * is taken from the pool, and returning it to the pool disposes all three chunks.
 */
using PelraTro.ObjectPool;

namespace PelraTro.Model
{
    public class DomSnapshot : PoolableDirtyObject<DomSnapshot>
    {
        public ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper SortedBids = null;
        public ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper SortedAsks = null;
        public ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper UnSortedBidAsk = null;
        public string Exchange = null;
        public string Security = null;
        public int MaxBidsVolumeIndex;
        public int MaxAsksVolumeIndex;

        public void Reset(ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper sortedBids, ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper sortedAsks, string exchange, string security, int maxBidsVolumeIndex, int maxAsksVolumeIndex, ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper unsortedBidAsk)
        {
            SortedBids = sortedBids;
            SortedAsks = sortedAsks;
            UnSortedBidAsk = unsortedBidAsk;
            Exchange = exchange;
            Security = security;
            MaxBidsVolumeIndex = maxBidsVolumeIndex;
            MaxAsksVolumeIndex = maxAsksVolumeIndex;
        }

        protected override void BeforeReturnToPool()
        {
            // Each Dispose hands the chunk's range back to its segment. A null chunk here would
            // throw, so all three must be set before the snapshot is returned.
            SortedBids.Dispose();
            SortedBids = null;

            SortedAsks.Dispose();
            SortedAsks = null;
            
            UnSortedBidAsk.Dispose();
            UnSortedBidAsk = null;
        }
    }
}
