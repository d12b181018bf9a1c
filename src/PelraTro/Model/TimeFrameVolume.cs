/*
 * Volume bars with a fixed cap. When the combined volume would exceed the cap, the last bar is
 * filled to the cap. The remainder is queued as flat bars at the incoming close, each holding at
 * most the cap.
 */
using System;

namespace PelraTro.Model
{
    public class TimeFrameVolume : TimeFrameCalculator
    {
        private readonly float _Volume;

        public TimeFrameVolume(float volume)
        {
            _Volume = volume;
        }

        public override Bar MergeBars(Bar lastBar, Bar newBar)
        {
            if (lastBar.Volume + newBar.Volume > _Volume)
            {
                // split the bars
                var rest = _Volume - lastBar.Volume;
                lastBar.Volume = _Volume;
                var restNewBarVolume = newBar.Volume - rest;
                float value = newBar.Close;
                // Example: cap 100, last bar 70, incoming 250 sets the last bar to 100 and leaves
                // 220, queued as 100, 100 and 20. A total exactly equal to the cap is merged
                // normally.
                do
                {
                    var bar = new Bar(value, value, value, value, Math.Min(_Volume, restNewBarVolume), newBar.TicksClose,
                        newBar.OpenInt);
                    CacheBar(new BarFrame(bar, true));
                    restNewBarVolume -= _Volume;
                } while (restNewBarVolume > 0.0f);
                return lastBar;
            }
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
