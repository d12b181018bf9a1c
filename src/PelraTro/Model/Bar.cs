/*
 * Holds one price bar: open, low, high and close prices, volume, open interest and close time in
 * ticks. Only the constructor sets Initialized, so a default struct reads false.
 */
using System;

namespace PelraTro.Model
{
    public struct Bar
    {
        public float Open, Low, High, Close, Volume, OpenInt;
        public long TicksClose;
        public bool Initialized;

        public Bar(float open, float low, float high, float close, float volume, long ticksClose, float openint = 0)
        {
            Open = open;
            Low = low;
            High = high;
            Close = close;
            Volume = volume;
            OpenInt = openint;
            TicksClose = ticksClose;
            Initialized = true;
        }

        /// <summary>
        /// Rebuilt from TicksClose on every read.
        /// </summary>
        public DateTime TimeClose => new DateTime(TicksClose);
    }
}
