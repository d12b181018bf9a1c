/*
 * Year period: bars merge by session date, and each period ends at 23:59:59 on the year's last
 * day. Times from 19:00 that day go to the next year.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameYear : TimeFrameCalculator
    {
        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            return MergeBarsLongPeriod(lastBar, newBar);
        }

        public override bool LongTerm { get { return true; } }

        public override DateTime GetRoundTime(DateTime time)
        {
            var baseDate = new DateTime(time.Year, 12, 31, 18, 59, 59, 999);

            if (time > baseDate)
            {
                baseDate = baseDate.AddYears(1);
            }

            return new DateTime(baseDate.Year, 12, 31, 23, 59, 59);
        }
    }
}
