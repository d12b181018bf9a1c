/*
 * Weekly time frame, flagged long-term, that rounds a time to the Friday 23:59:59 closing its
 * week.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameWeek : TimeFrameCalculator
    {
        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            return MergeBarsLongPeriod(lastBar, newBar);
        }

        public override bool LongTerm
        {
            get { return true; }
        }

        public override DateTime GetRoundTime(DateTime time)
        {
            var pivot = new DateTime(time.Year, time.Month, time.Day, 18, 59, 59, 999);
            // Walks forward to the first Friday on or after the date. A time after 18:59:59.999 on
            // that Friday moves to the following Friday, so Friday 20:00 maps a week ahead.
            for (; pivot.DayOfWeek != DayOfWeek.Friday; pivot = pivot.AddDays(1))
            {
            }
            if (time > pivot)
            {
                pivot = pivot.AddDays(7);
            }
            return new DateTime(pivot.Year, pivot.Month, pivot.Day, 23, 59, 59);
        }
    }
}
