/*
 * Keeps a growable, pooled array of bars for one time frame and folds incoming bars into it
 * through the time frame's calculator. Add seeds a first bar if needed, asks the calculator to
 * merge the incoming bar into the last one, then drains the calculator's BarsCache queue. Each
 * frame marked new is appended, and OnNewBar is raised for every frame. The calculator and the
 * collection share that queue, so it has to be emptied after each merge. Storage comes from
 * ConcurrentArraySegmentManager and is disposed whenever a larger chunk replaces it.
 */
using System;
using System.Collections.Generic;
using PelraTro.Model;
using PelraTro.ObjectPool;

namespace PelraTro.Collections
{
    public class BarCollection : IBarList
    {
        /// <summary>
        /// Raised once per drained cache frame. For an appended bar the second argument is the bar
        /// before it, or null when it is bar 0; for a frame merged into the current bar it is null.
        /// </summary>
        public event Action<Bar, Bar?> OnNewBar;

        private TimeFrameCalculator calculator;

        private ConcurrentArraySegment<Bar>.ArrayChunkWrapper barChunk;

        private TimeFrame timeframe;

        /// <summary>
        /// Returned by TimeFrom and TimeTo when the collection holds no bars.
        /// </summary>
        public static readonly DateTime EmptyDatetime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        /// <summary>
        /// Added to the chunk's own version by Version, so IncreaseVersion can signal a change
        /// without touching the chunk.
        /// </summary>
        private int versionDelta;
        /// <summary>
        /// Index of the newest stored bar; -1 means empty, and Count is always lastIndex + 1.
        /// </summary>
        private int lastIndex;
        /// <summary>
        /// Also used as extra headroom when InsertRangeToBegin has to grow.
        /// </summary>
        private readonly int defaultCapacity;


        public BarCollection(TimeFrame timeframe, int defaultCapacity)
        {
            if (timeframe.Calculator == null)
            {
                throw new ArgumentException("TimeFrame calculator must be defined");
            }
            lastIndex = -1;
            this.timeframe = timeframe;
            this.defaultCapacity = defaultCapacity;
            calculator = this.timeframe.Calculator;
            barChunk = ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(defaultCapacity);
            versionDelta = 0;
        }


        public int Count
        {
            get { return lastIndex + 1; }
        }

        public int Capacity
        {
            get { return barChunk.Length; }
        }

        public TimeFrame TimeFrame
        {
            get { return timeframe; }
            // Changing the time frame discards the bars, since Clear only resets the count, but
            // keeps the current chunk and its capacity.
            set
            {
                if (value == null || value.Calculator == null)
                    throw new NullReferenceException("timeframe or calculator cannot be null!");
                Clear();
                timeframe = value;
                calculator = value.Calculator;
            }
        }

        public Bar Last
        {
            get
            {
                return barChunk[lastIndex];
            }
        }

        public Bar this[int index]
        {
            get
            {
                // Out-of-range indexes yield default(Bar) instead of throwing.
                return (index < 0 || index > lastIndex) ? default(Bar) : barChunk[index];
            }
        }

        /// <summary>
        /// Prepends bars: existing bars shift right by insertCount, then the inserted ones fill slots
        /// 0..insertCount-1. The old chunk is disposed only when a new one was taken.
        /// </summary>
        public void InsertRangeToBegin(ConcurrentArraySegment<Bar>.ArrayChunkWrapper barsToInsert, int count = 0)
        {
            if (barsToInsert == null || barsToInsert.Length == 0)
                return;
            if (count > 0 && barsToInsert.Length < count)
                throw new ArgumentOutOfRangeException("count");
            int oldSize = Count;
            int cap = Capacity;
            // A count of 0 means take the whole of barsToInsert.
            int insertCount = count > 0 ? count : barsToInsert.Length;
            int newSize = oldSize + insertCount;
            bool isResize = newSize > cap;
            ConcurrentArraySegment<Bar>.ArrayChunkWrapper newArray = barChunk;

            if (isResize)
            {
                // Example: capacity 100 holding 90 bars, with 20 to insert, gives newSize 110 and
                // a new capacity of max(200, 110 + 100) = 210.
                int newCapacity = Math.Max(cap * 2, newSize + defaultCapacity);
                newArray = ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(newCapacity);
            }

            // 1. copy old to temp
            ConcurrentArraySegment<Bar>.ArrayChunkWrapper.CopyTo(barChunk, newArray, 0, insertCount, oldSize);
            // 2. copy new to old
            ConcurrentArraySegment<Bar>.ArrayChunkWrapper.CopyTo(barsToInsert, newArray, 0, 0, insertCount);
            lastIndex += insertCount;
            if (isResize)
            {
                barChunk.Dispose();
            }
            barChunk = newArray;
        }

        public void Add(Bar bar)
        {
            // Re-read on each call so a time frame replaced through the setter is picked up.
            calculator = TimeFrame.Calculator;
            Bar newBar;

            // Seeds bar 0 as a zero-volume bar at the incoming open price, closing at the
            // calculator's rounded close time, so MergeBars always has a last bar to work against.
            if (lastIndex < 0)
            {
                // First bar.
                var roundTime = calculator.GetRoundTime(bar.TimeClose);
                var newInitBar = new Bar(bar.Open, bar.Open, bar.Open, bar.Open, 0, roundTime.Ticks, 0);
                barChunk[++lastIndex] = newInitBar;
            }

            newBar = calculator.MergeBars(Last, bar);
            // A merged bar with zero volume is removed. For example, a tick time frame returns the
            // zero-volume seed unchanged, so the seed is dropped and the cached tick becomes bar
            // 0.
            if (newBar.Volume > 0)
            {
                barChunk[lastIndex] = newBar;
            }
            else
            {
                //When empty timebar occures.
                lastIndex--;
            }



            // Frames the calculator queued during MergeBars; IsNew frames become new bars, the
            // others only notify listeners.
            while (calculator.BarsCache.Count > 0)
            {
                BarFrame cachedBarFrame = calculator.BarsCache.Dequeue();
                Bar cachedBar = cachedBarFrame.Bar;

                if (cachedBarFrame.IsNew)
                {
                    int cap = Capacity;
                    // When full, doubles into a new pooled chunk, copies every existing bar and
                    // disposes the old chunk before writing the new bar.
                    if (++lastIndex >= cap)
                    {
                        ConcurrentArraySegment<Bar>.ArrayChunkWrapper newChunk =
                            ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(cap * 2);
                        ConcurrentArraySegment<Bar>.ArrayChunkWrapper.CopyTo(barChunk, newChunk, 0, 0, cap);
                        barChunk.Dispose();
                        barChunk = newChunk;
                    }
                    barChunk[lastIndex] = cachedBar;
                    if (OnNewBar != null)
                    {
                        OnNewBar(cachedBar, lastIndex > 0 ? barChunk[lastIndex - 1] : (Bar?)null);
                    }
                }
                else if (OnNewBar != null)
                {
                    OnNewBar(cachedBar, null);
                }
            }
        }

        public void Clear()
        {
            lastIndex = -1;
        }

        public DateTime TimeFrom
        {
            get
            {
                return (lastIndex < 0) ? EmptyDatetime : barChunk[0].TimeClose;
            }
        }

        public DateTime TimeTo
        {
            get
            {
                return (lastIndex < 0) ? EmptyDatetime : barChunk[lastIndex].TimeClose;
            }
        }

        /// <summary>
        /// Returns -1 for times before the first bar and Count for times after the last. Otherwise
        /// it returns the first index whose close time is at or after the given time, relying on
        /// bars being ordered by close time.
        /// </summary>
        public int GetBarIndex(DateTime time)
        {
            if (lastIndex < 0)
                return -1;
            DateTime minDateTime = TimeFrom;
            DateTime maxDateTime = TimeTo;
            if (minDateTime <= time && time <= maxDateTime)
            {
                // N.B.: binary search exactly by bar date first to find index of bar with equal date
                int start = 0;
                int end = lastIndex;
                while (start < end)
                {
                    int mid = (end + start) / 2;
                    if (barChunk[mid].TimeClose < time)
                    {
                        start = mid + 1;
                    }
                    else
                    {
                        end = mid;
                    }
                }
                // Example: with close times 10, 20, 30, a time of 25 narrows to index 2 and a time
                // of 20 to index 1.
                return end;
            }
            else if (time < minDateTime)
            {
                return -1;
            }
            return Count;
        }

        public int Version
        {
            get
            {
                return barChunk.Version + versionDelta;
            }
        }

        public void IncreaseVersion()
        {
            ++versionDelta;
        }

        public void Dispose()
        {
            if (barChunk != null)
            {
                barChunk.Dispose();
            }
            // Nulling the field makes a second Dispose do nothing.
            barChunk = null;
        }

        public IEnumerator<Bar> GetEnumerator()
        {
            for (int i = 0; i <= lastIndex; i++)
            {
                yield return barChunk[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
