/*
 * Chart anchor point that holds its horizontal position either as time ticks or as a bar index,
 * together with a price and the last screen coordinates. Check converts between the two forms
 * lazily. saveCountBar caches the bar count seen at the last conversion, and the setters reset it
 * so that the next Check recomputes.
 */
using System;
using System.ComponentModel;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects
{
    /// <summary>
    ///     Точка, существует 2 представления ось OX : время (DateTime) или количество баров (int)
    /// </summary>
    [DisplayName("Point")]
    internal class CoPoint
    {
        int saveCountBar;
        /// <summary>
        /// Ticks of the anchored time; 0 means the position is held only as BarIndex.
        /// </summary>
        long time;

        internal CoPoint(DateTime time, float price)
        {
            SetValue(time, price);
        }

        internal CoPoint(int barIndex, float price)
        {
            SetValue(barIndex, price);
        }

        [Browsable(false)]
        internal DateTime Time
        {
            get { return new DateTime(time); }
            set { time = value.Ticks; }
        }

        [Browsable(false)]
        internal int BarIndex { get; set; }

        internal float Price { get; set; }

        [Browsable(false)]
        internal int X { get; private set; }

        internal int X2 { get; private set; }
        [Browsable(false)]
        internal int Y { get; private set; }

        internal int Y2 { get; private set; }

        internal void SetPoint(int x, int y, int x2 = 0, int y2 = 0)
        {
            X = x;
            Y = y;
            X2 = x2;
            Y2 = y2;
        }

        internal void ResetValue()
        {
            BarIndex = -1;
            saveCountBar = -1;
        }

        internal void SetValue(DateTime time, float price)
        {
            BarIndex = -1;
            this.time = time.Ticks;
            Price = price;
            saveCountBar = -1;
        }

        internal void SetValue(int barIndex, float price)
        {
            BarIndex = barIndex;
            Price = price;
            time = 0;
            saveCountBar = -1;
        }

        internal void SetOffset(int barIndex, float price)
        {
            BarIndex += barIndex;
            Price += price;
            time = 0;
            // Zero rather than -1 still forces conversion on the next Check unless the chart has
            // no bars; clearing time makes the shifted BarIndex the source.
            saveCountBar = 0;
        }

        internal void Check(ChartBox chartbox)
        {
            var bars = chartbox.ChartManager.Bars;
            // Example: after SetValue(time), with 500 bars, Check finds the index and stores 500,
            // returning early until a 501st bar arrives. Once time is set, recomputation always
            // goes from time to index.
            if (saveCountBar == bars.Count)
                return;
            if (time > 0)
                BarIndex = bars.GetBarIndex(new DateTime(time));
            else
                time = chartbox.GetCloseTime(BarIndex).Ticks;
            saveCountBar = bars.Count;
        }
    }
}
