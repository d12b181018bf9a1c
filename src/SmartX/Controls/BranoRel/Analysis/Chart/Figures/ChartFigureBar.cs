/*
 * Draws the chart's price bars in one of three forms: bars, candlesticks, or a line through the
 * closes, using the colours and widths of the ChartManager's style. Both scaling and painting
 * start at the manager's Position and cover at most one bar per entry of Map. The x positions come
 * from Map and the y positions from ChartBox.GetY. Hit testing and the mouse tooltip look up the
 * bar under the mouse with GetBarIndex. The chosen form is stored in templates as an int.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Controls.Helpers;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    /// <summary>
    /// How the price bars are drawn.
    /// </summary>
    [DoNotObfuscateType]
    internal enum ChartFigureBarType
    {
        Bar,
        CandleStick,
        Line
    }

    /// <summary>
    /// Side of the chart a figure's levels grow from.
    /// </summary>
    internal enum FigureAxisPosition
    {
        Left,
        Right
    }

    /// <summary>
    /// Volume the order book on the chart shows per price: the level's own, or summed from the
    /// best price.
    /// </summary>
    internal enum DomDisplayType
    {
        [EnumDisplayName("Объем уровня")]
        LevelVolume,
        [EnumDisplayName("Накопленный объем")]
        Cumulative
    }

    /// <summary>
    /// One price level of the market profile.
    /// </summary>
    internal struct MarketProfileLevel
    {
        /// <summary>
        /// Index, Price and Volume describe a single level.
        /// </summary>
        internal int Index;
        internal float Price;
        internal float Volume;
    }

    /// <summary>
    /// The price bars of the chart: bars, candles or a line of closes, in the colours of the
    /// chart style. The visible bars' lows and highs make the price scale.
    /// </summary>
    [DoNotObfuscate]
    [Description("График")]
    [TypeDescriptionProvider(typeof(BarFigureTdp))]
    internal class ChartFigureBar : ChartFigure
    {
        /// <summary>
        /// CandleStick is the default both for a new figure and for a template without a BarType
        /// attribute.
        /// </summary>
        private ChartFigureBarType barType = ChartFigureBarType.CandleStick;

        public ChartFigureBar(string name)
            : base(name)
        {
        }

        internal ChartFigureBarType BarType
        {
            get { return barType; }
            set { barType = value; }
        }

        /// <summary>
        /// Empty bars right of the last bar.
        /// </summary>
        internal int ChartShift
        {
            // Reads 0, and ignores any set, when the figure is not placed in a box. A negative
            // value is stored as 0, and the current position is set again so the view takes the
            // new shift into account.
            get { return ChartBox == null ? 0 : ChartBox.ChartManager.Shift; }
            set
            {
                if (ChartBox == null) return;
                ChartBox.ChartManager.Shift = Math.Max(0, value);
                ChartBox.ChartManager.SetPosition(ChartBox.ChartManager.Position, false);
            }
        }

        internal ChartStyle Style => ChartBox.ChartManager.Style;

        /// <summary>
        /// Finds the price range of the visible bars: closes for the line, lows and highs
        /// otherwise. For example, lows of 10 and 12 with highs of 15 and 14 give a scale of 10 to
        /// 15. With no visible bars, min stays above max and the scale is left unchanged.
        /// </summary>
        protected internal override void OnCalculateScale()
        {
            var bars = ChartBox.ChartManager.Bars;
            if (bars == null) return;
            int position = ChartBox.ChartManager.Position;
            var map = Map;
            float min = float.MaxValue, max = float.MinValue;
            for (int i = 0; i < map.Length && position + i < bars.Count; i++)
            {
                var bar = bars[position + i];
                if (barType == ChartFigureBarType.Line)
                {
                    min = Math.Min(min, bar.Close);
                    max = Math.Max(max, bar.Close);
                }
                else
                {
                    min = Math.Min(min, bar.Low);
                    max = Math.Max(max, bar.High);
                }
            }
            if (min <= max)
                SetScaleValue(min, max);
        }

        protected internal override void OnPaint(Graphics g)
        {
            var bars = ChartBox.ChartManager.Bars;
            if (bars == null) return;
            var style = Style;
            var manager = ChartBox.ChartManager;
            int position = manager.Position;
            var map = Map;
            // For example, with 100 map slots, 120 bars and position 50, 70 bars are drawn. A
            // position past the end gives a count of 0 or less, and nothing is drawn.
            int count = Math.Min(map.Length, bars.Count - position);
            if (count <= 0) return;
            int width = style.BarWidth;
            using (var upPen = new Pen(style.BarUpColor, width))
            using (var downPen = new Pen(style.BarDownColor, width))
            {
                if (barType == ChartFigureBarType.Line)
                {
                    // DrawLines needs at least two points, so a single visible bar draws no line.
                    if (count < 2) return;
                    var points = new PointF[count];
                    for (int i = 0; i < count; i++)
                        points[i] = new PointF(map[i], ChartBox.GetY(bars[position + i].Close));
                    using (var linePen = new Pen(style.LineColor, width))
                        g.DrawLines(linePen, points);
                    return;
                }
                // Candle bodies: the zoom's bar width, wider with the style's, never wider than a bar.
                int body = manager.ZoomValues[manager.Zoom].BarWidth + 2 * (width - 1);
                // For example, a zoom bar width of 3 with a style width of 2 gives 3 + 2 = 5. With
                // a Deltax of 4 it is cut to 3, and it never drops below 1.
                body = Math.Max(1, Math.Min(body, (int)ChartBox.Deltax - 1));
                using (var upBrush = new SolidBrush(style.CandleUpColor))
                using (var downBrush = new SolidBrush(style.CandleDownColor))
                using (var thinUp = new Pen(style.BarUpColor))
                using (var thinDown = new Pen(style.BarDownColor))
                    for (int i = 0; i < count; i++)
                    {
                        var bar = bars[position + i];
                        var element = new BarElement(ChartBox.GetY(bar.Low), ChartBox.GetY(bar.Open), ChartBox.GetY(bar.Close), ChartBox.GetY(bar.High));
                        int x = (int)Math.Round(map[i]);
                        // A bar whose open equals its close counts as rising.
                        bool up = bar.Close >= bar.Open;
                        if (barType == ChartFigureBarType.Bar)
                        {
                            var pen = up ? upPen : downPen;
                            // The open and close ticks are half the body width and at least 1
                            // pixel long; a body of 5 gives ticks of 2.
                            int tick = Math.Max(1, body / 2);
                            g.DrawLine(pen, x, element.YHigh, x, element.YLow);
                            g.DrawLine(pen, x - tick, element.YOpen, x, element.YOpen);
                            g.DrawLine(pen, x, element.YClose, x + tick, element.YClose);
                        }
                        else
                        {
                            // Wicks and candle outlines use 1-pixel pens whatever BarWidth is;
                            // only bodies grow with it.
                            var pen = up ? thinUp : thinDown;
                            g.DrawLine(pen, x, element.YHigh, x, element.YLow);
                            int top = Math.Min(element.YOpen, element.YClose);
                            int height = Math.Abs(element.YOpen - element.YClose);
                            // A body of 2 pixels or less is too narrow to fill, so the candle is
                            // drawn as a line from open to close.
                            if (body <= 2)
                            {
                                g.DrawLine(pen, x, top, x, top + height);
                                continue;
                            }
                            // The body is at least 1 pixel high, so a candle whose open equals its
                            // close still shows.
                            g.FillRectangle(up ? upBrush : downBrush, x - body / 2, top, body, Math.Max(1, height));
                            g.DrawRectangle(pen, x - body / 2, top, body, Math.Max(1, height));
                        }
                    }
            }
        }

        /// <summary>
        /// The mouse is on a bar (between its low and high) or, for the line, on its close.
        /// </summary>
        internal override bool CheckFigure(Point p)
        {
            // Screen y grows downward, so the high has the smaller y. Bars accept 2 pixels of
            // slack above the high and below the low, and the line accepts 3 pixels around the
            // close.
            var bars = ChartBox?.ChartManager.Bars;
            if (bars == null) return false;
            int index = ChartBox.GetBarIndex(p.X);
            if (index < 0 || index >= bars.Count) return false;
            var bar = bars[index];
            if (barType == ChartFigureBarType.Line)
                return Math.Abs(ChartBox.GetY(bar.Close) - p.Y) <= 3;
            return p.Y >= ChartBox.GetY(bar.High) - 2 && p.Y <= ChartBox.GetY(bar.Low) + 2;
        }

        protected internal override void OnPaintComment(Graphics g)
        {
            // Shows the time, prices and volume of the bar under the mouse, formatted with the
            // box's decimal digits; volume is shown without decimals.
            var mouse = ChartBox.MousePosition();
            var bars = ChartBox.ChartManager.Bars;
            int index = ChartBox.GetBarIndex(mouse.X);
            if (bars == null || index < 0 || index >= bars.Count) return;
            var bar = bars[index];
            int digits = ChartBox.DecimalDigits;
            // The bar's close time is passed through the manager before it is shown.
            var time = ChartBox.ChartManager.GetBarDisplayTime(bar.TimeClose);
            var comment = new ChartFigureComment(
                time.ToShortDateString() + " " + time.ToShortTimeString() +
                "\nOpen " + Common.Helpers.FormatHelper.ToNumericString(bar.Open, digits) +
                "\nHigh " + Common.Helpers.FormatHelper.ToNumericString(bar.High, digits) +
                "\nLow " + Common.Helpers.FormatHelper.ToNumericString(bar.Low, digits) +
                "\nClose " + Common.Helpers.FormatHelper.ToNumericString(bar.Close, digits) +
                "\nVolume " + Common.Helpers.FormatHelper.ToNumericString(bar.Volume, 0));
            DrawComment(g, comment, mouse.X, mouse.Y, ContentAlignment.MiddleRight);
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("BarType", (int)barType);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // The stored int is cast back without a range check.
            barType = (ChartFigureBarType)nodeManager.GetAttributeInt32("BarType", (int)ChartFigureBarType.CandleStick);
        }
    }
}
