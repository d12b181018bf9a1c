/*
 * Base for rolling incoming bars into a larger period. Subclasses choose intraday or long-period
 * merging and supply GetRoundTime, the end of a period. Each merge step puts the incoming bar in
 * the queue exposed as BarsCache, flagged either as opening a new period or as folded into the
 * current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelraTro.Model
{
    /// <summary>
    /// Расчетчик свертки бара
    /// </summary>
    public abstract class TimeFrameCalculator
    {
        private readonly Queue<BarFrame> cacheInternal = new Queue<BarFrame>(); 

        public Queue<BarFrame> BarsCache { get { return cacheInternal; } }

        public virtual bool LongTerm { get { return false; } }

        protected void CacheBar(BarFrame barFrame)
        {
            cacheInternal.Enqueue(barFrame);
        }

        /// <summary>
        /// Сверт бара
        /// </summary>
        /// <param name="lastBar">Последний бар</param>
        /// <param name="newBar">Новый бар</param>
        public abstract Bar MergeBars(Bar lastBar, Bar newBar);

        public abstract DateTime GetRoundTime(DateTime time);

        /// <summary>
        /// Builds the combined bar. Open and close time come from lastBar, close and open interest
        /// from bar, and low, high and volume are combined. Example: last O10 L9 H12 V100 plus new
        /// L8 H11 C10 V50 gives O10 L8 H12 C10 V150.
        /// </summary>
        protected Bar MergeBarsInternal(Bar lastBar, Bar bar)
        {

            float volume = lastBar.Volume + bar.Volume;
            float openInt = bar.OpenInt;
            return new Bar(lastBar.Open, Math.Min(lastBar.Low, bar.Low), Math.Max(lastBar.High, bar.High), bar.Close, volume, lastBar.TicksClose, openInt);
        }


        protected Bar MergeBarsIntraday(Bar lastBar, Bar newBar)
        {
            // A bar at or past the current close time starts a new period. Its close is rounded to
            // that period's end, and lastBar comes back unchanged.
            if (newBar.TicksClose >= lastBar.TicksClose)
            {
                newBar.TicksClose = GetRoundTime(newBar.TimeClose).Ticks;
                CacheBar(new BarFrame(newBar, true));

                return lastBar;
            }

            CacheBar(new BarFrame(newBar, false));
            return MergeBarsInternal(lastBar, newBar);
        }

        protected Bar MergeBarsLongPeriod(Bar lastBar, Bar newBar)
        {
            var time = newBar.TimeClose;

            // A session date later than lastBar's close date starts a new period, handled the same
            // way as in the intraday case.
            if (lastBar.TimeClose.Date < GetSessionDate(time))
            {
                newBar.TicksClose = GetRoundTime(time).Ticks;
                
                CacheBar(new BarFrame(newBar, true));

                return lastBar;
            }

            CacheBar(new BarFrame(newBar, false));
            return MergeBarsInternal(lastBar, newBar);
        }

        /// <summary>
        /// From 19:00 on, a time counts toward the next day's session. For example, 19:30 maps to
        /// the following date and 18:59 to the same date.
        /// </summary>
        protected DateTime GetSessionDate(DateTime time)
        {
            if (time.Hour < 19)
            {
                return time.Date;
            }

            return time.Date.AddDays(1);
        }



    }
}
