/*
 * Daily time frame that merges through the long-period merge and rounds a time to the end of its
 * day bar, using 18:59:59.999 as the cutoff.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameDay : TimeFrameCalculator
    {
        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            return MergeBarsLongPeriod(lastBar, newBar);
        }

        public override DateTime GetRoundTime(DateTime time)
        {
            var pivot = new DateTime(time.Year, time.Month, time.Day, 18, 59, 59, 999);
            // Up to the cutoff, the bar closes at 23:59:59.999 the same day. Later times roll to
            // the next day, and Saturday or Sunday moves on to Monday, so Friday 20:00 maps to
            // Monday 23:59:59.999.
            if (time <= pivot)
            {
                return new DateTime(pivot.Year, pivot.Month, pivot.Day, 23, 59, 59, 999);
            }

            pivot = pivot.AddDays(1);
            switch (pivot.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    pivot = pivot.AddDays(1);
                    break;
                case DayOfWeek.Saturday:
                    pivot = pivot.AddDays(2);
                    break;
            }
            return new DateTime(pivot.Year, pivot.Month, pivot.Day, 23, 59, 59, 999);
        }
    }
}
