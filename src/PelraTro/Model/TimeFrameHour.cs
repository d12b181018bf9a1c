/*
 * Fixed N-hour time frame that rounds a time up to the next multiple of N hours counted from
 * midnight.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameHour : TimeFrameCalculator
    {
        private readonly int _Hours;

        public TimeFrameHour(int hours)
        {
            _Hours = hours;
        }

        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            return MergeBarsIntraday(lastBar, newBar);
        }

        public override DateTime GetRoundTime(DateTime time)
        {
            // Example: with 4 hours, both 13:25 and 12:00 give 16:00, while 22:10 gives 24, which
            // AddHours turns into the next midnight.
            int hour = (time.Hour/_Hours + 1)*_Hours;
            return new DateTime(time.Year, time.Month, time.Day, 0, 0, 0, 0).AddHours(hour);
        }
    }
}
