/*
 * Finds the largest bid volume, the largest ask volume and the larger of the two in an order-book
 * snapshot. With levelCount 0, or when a side has no more levels than levelCount, the snapshot's
 * own MaxBidsVolumeIndex or MaxAsksVolumeIndex is reused; otherwise only the first levelCount
 * levels of that side are scanned.
 */
using System;
using System.Linq;
using PelraTro.ObjectPool;
using PelraTro.Model;

namespace SmartX.Common.Helpers
{
    public static class DomHelper
    {
        public static StakanVolumeInfo GetMaxVolumeInfo(this DomSnapshot snapshot, int levelCount = 0)
        {
            var result = new StakanVolumeInfo();

            int maxBidsVolumeIndex = levelCount == 0 || snapshot.SortedBids.Length <= levelCount
                ? snapshot.MaxBidsVolumeIndex
                : GetMaxVolumeIndex(snapshot.SortedBids, levelCount);

            int maxAsksVolumeIndex = levelCount == 0 || snapshot.SortedAsks.Length <= levelCount
                ? snapshot.MaxAsksVolumeIndex
                : GetMaxVolumeIndex(snapshot.SortedAsks, levelCount);

            result.MaxBidsVolumeIndex = maxBidsVolumeIndex;
            // An index of -1 means no level was found, so the volume falls back to 0 instead of
            // indexing the array.
            result.MaxBidsVolume = maxBidsVolumeIndex >= 0 ? snapshot.SortedBids[maxBidsVolumeIndex].Volume : 0;

            result.MaxAsksVolumeIndex = maxAsksVolumeIndex;
            result.MaxAsksVolume = maxAsksVolumeIndex >= 0 ? snapshot.SortedAsks[maxAsksVolumeIndex].Volume : 0;

            result.MaxVolume = Math.Max(result.MaxBidsVolume, result.MaxAsksVolume);

            return result;
        }

        private static int GetMaxVolumeIndex(ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper levels, int depth)
        {
            int maxVolumeIndex = -1;
            double maxVolume = 0.0;
            for (int i = 0; i < depth; i++)
            {
                DomLevel level = levels[i];
                // The strict comparison keeps the first level on ties and skips zero volumes, so
                // all-zero levels return -1.
                if (level.Volume > maxVolume)
                {
                    maxVolume = level.Volume;
                    maxVolumeIndex = i;
                }
            }
            return maxVolumeIndex;
        }
    }
}
