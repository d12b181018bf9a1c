/*
 * Quarter period: bars merge by session date, and each period ends on the last day of March, June,
 * September or December.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameQuater : TimeFrameCalculator
    {
        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            return MergeBarsLongPeriod(lastBar, newBar);
        }

        public override bool LongTerm { get { return true; } }

        public override DateTime GetRoundTime(DateTime time)
        {
            // Rounds up to the quarter's last month. For example, 5 gives (5/3+1)*3 = 6, while 6
            // stays 6.
            var month = time.Month % 3 == 0 ? time.Month : (time.Month / 3 + 1) * 3;

            var baseDate = new DateTime(time.Year, month, DateTime.DaysInMonth(time.Year, month), 18, 59, 59, 999);

            if (time > baseDate)
            {
                baseDate=baseDate.AddMonths(3);
            }

            return new DateTime(baseDate.Year, baseDate.Month, DateTime.DaysInMonth(baseDate.Year, baseDate.Month), 23, 59, 59);
        }
    }
}
