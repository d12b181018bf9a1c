/*
 * Holds the largest bid and ask volumes, their indexes and the overall maximum volume.
 */
namespace SmartX.Common.Helpers
{
    public struct StakanVolumeInfo
    {
        public int MaxBidsVolumeIndex;
        public int MaxAsksVolumeIndex;
        public double MaxBidsVolume;
        public double MaxAsksVolume;
        public double MaxVolume;
    }
}
