/*
 * Tick time frame: every incoming bar is queued as a new bar, and the last bar is returned
 * unchanged.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameTick : TimeFrameCalculator
    {
        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            CacheBar(new BarFrame(newBar, true));
            return lastBar;
        }

        public override DateTime GetRoundTime(DateTime time)
        {
            return time;
        }
    }
}
