/*
 * Builds range bars. An incoming close at least one range beyond the last bar caps that bar and
 * queues a run of new bars, each one range tall, up to that close. Other prices are queued as
 * updates and merged into the last bar.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameRange : TimeFrameCalculator
    {
        private readonly float range;

        public TimeFrameRange(float range)
        {
            this.range = range;
        }

        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            float close = newBar.Close;
            // Upward breakout: the last bar is capped at Low + range, and new bars step up from
            // there.
            if (close > lastBar.High && close - lastBar.Low >= range)
            {
                // up bar
                float newLow = lastBar.Low + range;
                lastBar.High = newLow;
                lastBar.Close = newLow;
                float currLow = newLow;
                // split bars
                float vol = 0.0f;
                float currHigh;
                do
                {
                    currHigh = currLow + range;
                    // The final step is clipped at the close and is the only one carrying the
                    // incoming volume. Example: range 1, last Low 10, High 10.5, close 12.5 caps
                    // the last bar at 11, then queues 11 to 12 with volume 0 and 12 to 12.5 with
                    // the full volume.
                    if (currHigh >= close)
                    {
                        currHigh = close;
                        vol = newBar.Volume;
                    }
                    var bar = new Bar(currLow, currLow, currHigh, currHigh, vol, newBar.TicksClose, newBar.OpenInt);
                    currLow += range;
                    CacheBar(new BarFrame(bar, true));
                } while (currHigh < close);
                return lastBar;
            }
            // Downward breakout mirrors the upward case, capping the last bar at High - range and
            // stepping down.
            if (close < lastBar.Low && lastBar.High - close >= range)
            {
                // down bar
                float newHigh = lastBar.High - range;
                lastBar.Low = newHigh;
                lastBar.Close = newHigh;
                float currHigh = newHigh;
                // split bars
                float vol = 0.0f;
                float currLow;
                do
                {
                    currLow = currHigh - range;
                    if (currLow <= close)
                    {
                        currLow = close;
                        vol = newBar.Volume;
                    }
                    var bar = new Bar(currHigh, currLow, currHigh, currLow, vol, newBar.TicksClose, newBar.OpenInt);
                    currHigh -= range;
                    CacheBar(new BarFrame(bar, true));
                } while (currLow > close);
                return lastBar;
            }
            // Within range, the incoming bar is queued only as an update and the last bar takes on
            // its close time.
            CacheBar(new BarFrame(newBar, false));
            lastBar.TicksClose = newBar.TicksClose;
            return MergeBarsInternal(lastBar, newBar);
        }

        public override DateTime GetRoundTime(DateTime time)
        {
            return time;
        }
    }
}
