/*
 * Month period: bars merge by session date, and each period ends at 23:59:59 on the month's last
 * day.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameMonth : TimeFrameCalculator
    {
        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            return MergeBarsLongPeriod(lastBar, newBar);
        }

        public override bool LongTerm { get { return true; } }

        public override DateTime GetRoundTime(DateTime time)
        {
            var baseDate = new DateTime(time.Year, time.Month, DateTime.DaysInMonth(time.Year, time.Month), 18, 59, 59, 999);

            // From 19:00 on the last day, the time belongs to next month. The day is recomputed
            // below because AddMonths can land short of month end.
            if (time > baseDate)
            {
                baseDate = baseDate.AddMonths(1);
            }

            return new DateTime(baseDate.Year, baseDate.Month, DateTime.DaysInMonth(baseDate.Year, baseDate.Month), 23, 59, 59);
        }
    }
}
