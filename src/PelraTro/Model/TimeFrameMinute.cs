/*
 * Fixed N-minute time frame that starts a new bar once an incoming bar reaches the current bar's
 * close time.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameMinute : TimeFrameCalculator
    {
        private readonly int _Minutes;

        public TimeFrameMinute(int minutes)
        {
            _Minutes = minutes;
        }

        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            // A bar at or past that close gets its own rounded close and is queued as new, leaving
            // the last bar as is; an earlier bar is queued as an update and merged in.
            if (newBar.TicksClose >= lastBar.TicksClose)
            {
                newBar.TicksClose = GetRoundTime(newBar.TimeClose).Ticks;
                CacheBar(new BarFrame(newBar, true));
                return lastBar;
            }
            CacheBar(new BarFrame(newBar, false));
            return MergeBarsInternal(lastBar, newBar);
        }
        public override DateTime GetRoundTime(DateTime time)
        {
            // Example: with 5 minutes, 10:07 gives 10:10, and 10:55 gives 60, which AddMinutes
            // turns into 11:00.
            int minute = (time.Minute/_Minutes + 1)*_Minutes;
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, 0).AddMinutes(minute);
        }
    }
}
