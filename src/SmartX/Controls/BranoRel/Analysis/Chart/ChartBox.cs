using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SmartX.Common.Helpers;
using SmartX.Controls.BranoRel.Analysis.Chart.Figures;

namespace SmartX.Controls.BranoRel.Analysis.Chart
{
    /// <summary>
    /// One pane of a chart: the price pane (IsBarsBox) or an indicator pane. It is no control of
    /// its own: ChartManager gives it its bounds and paints it with PaintMethod. It maps bars to
    /// x (Deltax pixels a bar, the first visible bar at Dx) and prices to y over its price range,
    /// which follows the visible values of its figures (AutoScaleY) until the user changes it.
    /// The plot area is Width x Height from (Left, Top); the price scale lies right of it and
    /// the time scale under it when HorizontalScaleVisible.
    /// </summary>
    internal class ChartBox
    {
        private static readonly Dictionary<int, int> LabelWidths = new Dictionary<int, int>();

        private readonly ChartManager chartManager;
        private readonly ChartFigureList figures;
        private float[] map = new float[0];
        private int position;
        private float minPrice = 0, maxPrice = 1;
        private float savedMinPrice, savedMaxPrice;
        private float scaleMin, scaleMax;
        private Rectangle savedBitmapSize;

        static ChartBox()
        {
            ChartManager.FontHeightChanged += (s, e) => { lock (LabelWidths) LabelWidths.Clear(); };
        }

        internal ChartBox(ChartManager chartManager)
        {
            this.chartManager = chartManager;
            figures = new ChartFigureList(this);
            AutoScaleY = true;
            PfScaleChanged = true;
            // A new box asks for the whole height; the chart then shares the height out again.
            PercentHeight = 100;
        }

        internal event Action<Rectangle> BoxSizeChanged;

        internal ChartManager ChartManager => chartManager;

        internal ChartFigureList Figures => figures;

        /// <summary>
        /// X of each visible bar, from the first visible bar on.
        /// </summary>
        internal float[] Map => map;

        internal int Left { get; private set; }

        internal int Top { get; private set; }

        internal int BoxWidth { get; private set; }

        internal int BoxHeight { get; private set; }

        /// <summary>
        /// Width of the plot area.
        /// </summary>
        internal int Width => Math.Max(0, BoxWidth - VerticalScaleSize.Width);

        /// <summary>
        /// Height of the plot area.
        /// </summary>
        internal int Height => Math.Max(0, BoxHeight - (HorizontalScaleVisible ? HorizontalScaleHeight : 0));

        /// <summary>
        /// Share of the chart's height in percent.
        /// </summary>
        internal float PercentHeight { get; set; }

        internal bool HorizontalScaleVisible { get; set; }

        internal bool IsBarsBox { get; set; }

        internal bool AutoScaleY { get; set; }

        /// <summary>
        /// The price range is worked out again at the next paint.
        /// </summary>
        internal bool PfScaleChanged { get; set; }

        internal float Deltax => chartManager.ZoomValues[chartManager.Zoom].DeltaX;

        internal float Dx => Deltax / 2f;

        /// <summary>
        /// Height of one line of scale text.
        /// </summary>
        internal int Dh => (int)Math.Ceiling(ChartManager.TextFont.GetHeight()) + 4;

        private int HorizontalScaleHeight => Dh + 4;

        /// <summary>
        /// Size of the price scale: as wide as the widest price text of all boxes, so that the
        /// bars of all boxes stand one above the other.
        /// </summary>
        internal Size VerticalScaleSize
        {
            get
            {
                int width = LabelWidth(DecimalDigits);
                foreach (var box in chartManager.ChartBoxes)
                    if (box != this)
                        width = Math.Max(width, LabelWidth(box.DecimalDigits));
                return new Size(width, Height);
            }
        }

        internal int DecimalDigits
        {
            get
            {
                if (IsBarsBox)
                    return chartManager.Symbol == null ? 2 : chartManager.Symbol.DecimalDigits;
                int digits = -1;
                for (int i = 0; i < figures.Count; i++)
                    if (figures[i] is ChartFigureIndicator indicator)
                        digits = Math.Max(digits, indicator.Indicator.DecimalDigits);
                return digits < 0 ? 2 : digits;
            }
        }

        private static int LabelWidth(int decimals)
        {
            lock (LabelWidths)
            {
                if (!LabelWidths.TryGetValue(decimals, out int width))
                {
                    width = (int)Math.Ceiling(ChartManager.MeasureTextSize(ChartManager.TextFont, decimals).Width) + 10;
                    LabelWidths[decimals] = width;
                }
                return width;
            }
        }

        internal void SetBounds(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            BoxWidth = width;
            BoxHeight = height;
            SetPosition(position);
            var size = CalculateBitmapSize();
            if (size != savedBitmapSize)
            {
                savedBitmapSize = size;
                BoxSizeChanged?.Invoke(size);
            }
        }

        /// <summary>
        /// The plot area within the chart.
        /// </summary>
        internal Rectangle CalculateBitmapSize()
        {
            return new Rectangle(Left, Top, Width, Height);
        }

        /// <summary>
        /// Drops the measured scale texts (the font may have changed).
        /// </summary>
        internal void CreateBitmap()
        {
            lock (LabelWidths) LabelWidths.Clear();
        }

        /// <summary>
        /// Lays the visible bars out again for the current zoom.
        /// </summary>
        internal void CalculateBitmap()
        {
            SetPosition(position);
        }

        /// <summary>
        /// Number of bars the plot area holds.
        /// </summary>
        internal int GetMaxMapLength()
        {
            return Deltax > 0 ? (int)(Width / Deltax) : 0;
        }

        /// <summary>
        /// Number of bars a chart of the given width would show.
        /// </summary>
        internal int GetPrefferedMapLength(int width)
        {
            return Deltax > 0 ? Math.Max(0, (int)((width - VerticalScaleSize.Width) / Deltax)) : 0;
        }

        /// <summary>
        /// Makes the bar at the given index the first one shown, as far as the bars allow (the last
        /// bar stays in view, Shift bars short of the right edge), and returns the index used.
        /// </summary>
        internal int SetPosition(int newPosition)
        {
            var bars = chartManager.Bars;
            int count = bars == null ? 0 : bars.Count;
            int capacity = GetMaxMapLength();
            int maxPosition = Math.Max(0, count - capacity + chartManager.Shift);
            newPosition = Math.Max(0, Math.Min(newPosition, maxPosition));
            position = newPosition;
            int length = Math.Max(0, Math.Min(capacity, count - newPosition));
            if (map.Length != length)
                map = new float[length];
            float deltax = Deltax, dx = Dx;
            for (int i = 0; i < length; i++)
                map[i] = i * deltax + dx;
            return newPosition;
        }

        internal int GetX(int barIndex)
        {
            return ClampPixel((barIndex - position) * Deltax + Dx);
        }

        /// <summary>
        /// Index of the bar slot under x (may lie before the first or after the last bar).
        /// </summary>
        internal int GetBarIndex(int x)
        {
            return position + (int)Math.Floor(x / Deltax);
        }

        internal int GetY(float price)
        {
            if (float.IsNaN(price) || float.IsInfinity(price) || maxPrice <= minPrice) return -1;
            return ClampPixel((maxPrice - price) * Height / (maxPrice - minPrice));
        }

        internal float GetPrice(int y)
        {
            if (Height <= 0) return minPrice;
            return maxPrice - y * (maxPrice - minPrice) / Height;
        }

        private static int ClampPixel(double value)
        {
            if (double.IsNaN(value)) return -1;
            return (int)Math.Round(Math.Max(-100000, Math.Min(100000, value)));
        }

        /// <summary>
        /// The bar slot and price under a point of the plot area; X is the slot's centre.
        /// </summary>
        internal Objects.CoPoint GetChartPoint(Point p)
        {
            int barIndex = GetBarIndex(p.X);
            var point = new Objects.CoPoint(barIndex, GetPrice(p.Y));
            point.SetPoint(GetX(barIndex), p.Y);
            return point;
        }

        /// <summary>
        /// Close time of the bar at the index; before the first or after the last bar it goes on
        /// by the length of the time frame.
        /// </summary>
        internal DateTime GetCloseTime(int barIndex)
        {
            var bars = chartManager.Bars;
            if (bars == null || bars.Count == 0) return DateTime.MinValue;
            if (barIndex >= 0 && barIndex < bars.Count) return bars[barIndex].TimeClose;
            long step = Math.Max(0, bars.TimeFrame.Second) * TimeSpan.TicksPerSecond;
            try
            {
                return barIndex < 0
                    ? new DateTime(Math.Max(0, bars[0].TimeClose.Ticks + barIndex * step))
                    : new DateTime(Math.Min(DateTime.MaxValue.Ticks, bars.Last.TimeClose.Ticks + (barIndex - bars.Count + 1) * step));
            }
            catch (ArgumentOutOfRangeException)
            {
                return bars.Last.TimeClose;
            }
        }

        internal Point PointToClient(Point p)
        {
            return new Point(p.X - Left, p.Y - Top);
        }

        /// <summary>
        /// The mouse in the coordinates of the plot area.
        /// </summary>
        internal Point MousePosition()
        {
            return PointToClient(chartManager.PointToClient(Control.MousePosition));
        }

        /// <summary>
        /// The point lies in the plot area, at least dx and dy from its edges.
        /// </summary>
        internal bool CheckPointInRect(Point p, int dx, int dy)
        {
            return p.X >= dx && p.X <= Width - dx && p.Y >= dy && p.Y <= Height - dy;
        }

        internal bool PointIsHorizontalScale(Point p)
        {
            return HorizontalScaleVisible && p.Y > Height && p.Y <= BoxHeight && p.X >= 0 && p.X <= Width;
        }

        internal bool PointIsVerticalScale(Point p)
        {
            return p.X > Width && p.X <= BoxWidth && p.Y >= 0 && p.Y <= BoxHeight;
        }

        /// <summary>
        /// Keeps the price range as it is now for ChangeRange and ChangeMidPoint, which change it
        /// relative to it; from now on the user sets the range.
        /// </summary>
        internal void BeginVerticalScaleChange()
        {
            savedMinPrice = minPrice;
            savedMaxPrice = maxPrice;
            AutoScaleY = false;
        }

        /// <summary>
        /// Widens (positive) or narrows (negative) the kept range about its middle: 2% a pixel.
        /// </summary>
        internal void ChangeRange(int dy)
        {
            float mid = (savedMaxPrice + savedMinPrice) / 2;
            float half = (savedMaxPrice - savedMinPrice) / 2 * (float)Math.Exp(dy * 0.02);
            if (half <= 0 || float.IsNaN(half) || float.IsInfinity(half)) return;
            minPrice = mid - half;
            maxPrice = mid + half;
            AutoScaleY = false;
        }

        /// <summary>
        /// Moves the kept range by dy pixels (down shows higher prices).
        /// </summary>
        internal void ChangeMidPoint(int dy)
        {
            if (Height <= 0) return;
            float shift = dy * (savedMaxPrice - savedMinPrice) / Height;
            minPrice = savedMinPrice + shift;
            maxPrice = savedMaxPrice + shift;
            AutoScaleY = false;
        }

        /// <summary>
        /// Called by figures from OnCalculateScale with the range of their visible values.
        /// </summary>
        internal void AddScaleValue(float min, float max)
        {
            if (!float.IsNaN(min) && !float.IsInfinity(min))
            {
                scaleMin = Math.Min(scaleMin, min);
                scaleMax = Math.Max(scaleMax, min);
            }
            if (!float.IsNaN(max) && !float.IsInfinity(max))
            {
                scaleMin = Math.Min(scaleMin, max);
                scaleMax = Math.Max(scaleMax, max);
            }
        }

        private void CalculateScale()
        {
            scaleMin = float.MaxValue;
            scaleMax = float.MinValue;
            for (int i = 0; i < figures.Count; i++)
            {
                var figure = figures[i];
                if (figure.Visible && figure.EnableScale && chartManager.CheckFigureToBeVisible(figure))
                    figure.OnCalculateScale();
            }
            if (scaleMin > scaleMax) return;
            float range = scaleMax - scaleMin;
            float pad = range > 0 ? range * 0.05f : Math.Max(Math.Abs(scaleMax) * 0.01f, 1e-4f);
            minPrice = scaleMin - pad;
            maxPrice = scaleMax + pad;
        }

        /// <summary>
        /// Paints the box into the chart's graphics: grid, figures, crosshair, the hint of the
        /// figure under the mouse, then the price and time scales.
        /// </summary>
        internal void PaintMethod(Graphics g)
        {
            if (BoxWidth <= 0 || BoxHeight <= 0) return;
            if (AutoScaleY || PfScaleChanged)
            {
                if (AutoScaleY)
                    CalculateScale();
                PfScaleChanged = false;
            }
            var style = chartManager.Style;
            int width = Width, height = Height;
            var state = g.Save();
            try
            {
                g.TranslateTransform(Left, Top);
                g.SetClip(new Rectangle(0, 0, width, height));
                var priceLevels = PriceLevels();
                if (style.ShowGrid)
                    using (var gridPen = new Pen(style.GridColor) { DashStyle = DashStyle.Dot })
                    {
                        foreach (float level in priceLevels)
                        {
                            int y = GetY(level);
                            g.DrawLine(gridPen, 0, y, width, y);
                        }
                        foreach (int i in TimeLevels())
                        {
                            int x = (int)Math.Round(map[i]);
                            g.DrawLine(gridPen, x, 0, x, height);
                        }
                    }

                for (int i = 0; i < figures.Count; i++)
                {
                    var figure = figures[i];
                    figure.GraphicsPath.Reset();
                    if (figure.Visible && chartManager.CheckFigureToBeVisible(figure))
                        figure.OnPaint(g);
                    figure.IsInvalidate = false;
                }

                Point mouse = chartManager.MouseOn ? MousePosition() : new Point(-1, -1);
                bool mouseHere = mouse.Y >= 0 && mouse.Y < height && mouse.X >= 0 && mouse.X < width;
                var crosshair = chartManager.CrosshairFigure;
                bool crosshairShown = crosshair != null && crosshair.Visible && chartManager.MouseOn &&
                                      mouse.X >= 0 && mouse.X < width;
                if (crosshairShown)
                {
                    g.DrawLine(crosshair.LinePen, mouse.X, 0, mouse.X, height);
                    if (mouseHere)
                        g.DrawLine(crosshair.LinePen, 0, mouse.Y, width, mouse.Y);
                }

                var hovered = chartManager.SelectedFigureMouse;
                if (mouseHere && hovered != null && hovered.ChartBox == this && hovered.Visible)
                    hovered.OnPaintComment(g);

                using (var scalePen = new Pen(style.ForeColor))
                using (var scaleBrush = new SolidBrush(style.ForeColor))
                {
                    g.ResetClip();
                    g.DrawRectangle(scalePen, 0, 0, width, height);

                    // Price scale.
                    g.TranslateTransform(width, 0);
                    g.SetClip(new Rectangle(0, 0, BoxWidth - width, height));
                    var font = ChartManager.TextFont;
                    int dh = Dh;
                    foreach (float level in priceLevels)
                    {
                        int y = GetY(level);
                        g.DrawLine(scalePen, 0, y, 3, y);
                        g.DrawString(FormatHelper.ToNumericString(level, DecimalDigits, DecimalDigits), font, scaleBrush, 4, y - dh / 2 + 2);
                    }
                    for (int i = 0; i < figures.Count; i++)
                    {
                        var figure = figures[i];
                        if (figure.Visible && chartManager.CheckFigureToBeVisible(figure))
                            figure.OnPaintVerticalScale(g);
                    }
                    if (crosshairShown && mouseHere)
                        DrawLabel(g, crosshair, FormatHelper.ToNumericString(GetPrice(mouse.Y), DecimalDigits, DecimalDigits),
                            new Rectangle(1, mouse.Y - dh / 2, BoxWidth - width - 2, dh));
                    g.TranslateTransform(-width, 0);

                    // Time scale.
                    if (HorizontalScaleVisible)
                    {
                        g.SetClip(new Rectangle(0, height, BoxWidth, BoxHeight - height));
                        int right = int.MinValue;
                        foreach (int i in TimeLevels())
                        {
                            int x = (int)Math.Round(map[i]);
                            string text = TimeText(position + i);
                            int w = (int)g.MeasureString(text, font).Width;
                            g.DrawLine(scalePen, x, height, x, height + 3);
                            if (x - w / 2 <= right) continue;
                            g.DrawString(text, font, scaleBrush, x - w / 2, height + 3);
                            right = x + w / 2 + 4;
                        }
                        if (crosshairShown)
                        {
                            string text = TimeText(GetBarIndex(mouse.X));
                            int w = (int)g.MeasureString(text, font).Width + 6;
                            DrawLabel(g, crosshair, text, new Rectangle(mouse.X - w / 2, height + 2, w, dh));
                        }
                    }
                }
            }
            finally
            {
                g.Restore(state);
            }
        }

        private static void DrawLabel(Graphics g, Objects.ChartObjectCrosshair crosshair, string text, Rectangle rect)
        {
            g.FillRectangle(crosshair.BackBrush, rect);
            g.DrawString(text, ChartManager.TextFont, crosshair.ForeBrush, rect, crosshair.Sformat);
        }

        private string TimeText(int barIndex)
        {
            var bars = chartManager.Bars;
            if (bars == null || bars.Count == 0) return "";
            DateTime time = chartManager.GetBarDisplayTime(GetCloseTime(barIndex));
            return bars.TimeFrame.Second >= 86400 ? time.ToString("dd.MM.yy") : time.ToString("dd.MM HH:mm");
        }

        /// <summary>
        /// Indexes into Map of the bars that carry a time line: every DeltaBarGrid-th bar.
        /// </summary>
        private IEnumerable<int> TimeLevels()
        {
            int step = Math.Max(1, chartManager.ZoomValues[chartManager.Zoom].DeltaBarGrid);
            int first = (step - position % step) % step;
            for (int i = first; i < map.Length; i += step)
                yield return i;
        }

        /// <summary>
        /// Round prices for the grid: a step of 1, 2 or 5 times a power of ten that leaves about
        /// three text lines between two levels.
        /// </summary>
        private List<float> PriceLevels()
        {
            var levels = new List<float>();
            float range = maxPrice - minPrice;
            int height = Height;
            if (range <= 0 || height <= 0 || float.IsInfinity(range) || float.IsNaN(range)) return levels;
            double rough = range / Math.Max(1, height / (Dh * 3.0));
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double step = power;
            foreach (double m in new[] { 1.0, 2.0, 5.0, 10.0 })
                if (power * m >= rough)
                {
                    step = power * m;
                    break;
                }
            for (double level = Math.Ceiling(minPrice / step) * step; level <= maxPrice && levels.Count < 200; level += step)
                levels.Add((float)level);
            return levels;
        }
    }
}
