/*
 * Draws the simple chart objects: a shared pen-based base, horizontal and vertical lines, a
 * rectangle, a text label and a series of evenly spaced vertical lines. Each object reads its
 * anchor points through GetCoPoint and paints nothing while a needed point is missing.
 * OnPaintObject draws and adds the same shapes to GraphicsPath, which mouse hits are tested
 * against. Style properties appear in the property grid, and OnSaveTemplate, OnLoadTemplate and
 * OnClone carry them over, each calling the base first so shared data is handled before the
 * object's own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects
{
    /// <summary>
    /// An object drawn with one pen: colour, width and dash style, shown in the property grid and
    /// kept in templates; the pen is one pixel wider while the mouse is on the object.
    /// </summary>
    internal abstract class ChartObjectPen : ChartObject
    {
        /// <summary>
        /// Two pens kept in step by every setter: pen for normal drawing and penSel, always one
        /// pixel wider, for when the mouse is over the object.
        /// </summary>
        private readonly Pen pen;
        private readonly Pen penSel;

        protected ChartObjectPen(string name, CoPointManager coPoints, Color color)
            : base(name, coPoints)
        {
            pen = new Pen(color, 1);
            penSel = new Pen(color, 2);
            // Anchor markers start in the line colour and follow it through LineColor.
            SetAnchorColor(color);
        }

        /// <summary>
        /// Virtual so ChartObjectVerticalLine can also record the chosen colour in the chart style.
        /// </summary>
        [Category("Style"), DisplayName("Цвет"), Description("Цвет линии")]
        public virtual Color LineColor
        {
            get { return pen.Color; }
            set
            {
                pen.Color = value;
                penSel.Color = value;
                SetAnchorColor(value);
            }
        }

        [Category("Style"), DisplayName("Толщина"), Description("Толщина линии")]
        public int Width
        {
            get { return (int)pen.Width; }
            set
            {
                // Width is at least 1: 0 or -3 become 1, and the hover pen becomes 2.
                pen.Width = Math.Max(1, value);
                penSel.Width = pen.Width + 1;
            }
        }

        [Category("Style"), DisplayName("Стиль"), Description("Стиль линии")]
        public DashStyle DashStyle
        {
            get { return pen.DashStyle; }
            set
            {
                pen.DashStyle = value;
                penSel.DashStyle = value;
            }
        }

        /// <summary>
        /// The pen for the current state (hovered or not).
        /// </summary>
        protected Pen LinePen => ChartBox != null && ChartBox.ChartManager.SelectedFigureMouse == this ? penSel : pen;

        /// <summary>
        /// Draws a line and adds it to the path the mouse hits the object on.
        /// </summary>
        protected void DrawLine(Graphics g, Pen linePen, float x1, float y1, float x2, float y2)
        {
            g.DrawLine(linePen, x1, y1, x2, y2);
            // Each segment is its own closed figure in GraphicsPath, so separate segments are not
            // joined for hit testing.
            GraphicsPath.StartFigure();
            GraphicsPath.AddLine(x1, y1, x2, y2);
            GraphicsPath.CloseFigure();
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("LineColor", LineColor);
            nodeManager.SetAttribute("LineWidth", Width);
            // Dash style is kept as its integer value and cast back on load.
            nodeManager.SetAttribute("LineStyle", (int)DashStyle);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // Each attribute falls back to the current value, so a template without one leaves
            // that style as it is; the setters apply the width floor and anchor colour again.
            LineColor = nodeManager.GetAttributeColor("LineColor", LineColor);
            Width = nodeManager.GetAttributeInt32("LineWidth", Width);
            DashStyle = (DashStyle)nodeManager.GetAttributeInt32("LineStyle", (int)DashStyle);
        }

        protected override void OnClone(ChartObject clone)
        {
            base.OnClone(clone);
            // Only a clone that is also a ChartObjectPen takes the pen style.
            if (clone is ChartObjectPen other)
            {
                other.LineColor = LineColor;
                other.Width = Width;
                other.DashStyle = DashStyle;
            }
        }
    }

    /// <summary>Горизонтальная линия: a level across the chart, its price marked on the scale.</summary>
    [DoNotObfuscate]
    [Description("Горизонтальная линия")]
    internal class ChartObjectHorizontalLine : ChartObjectPen
    {
        /// <summary>
        /// Fill of the price label on the vertical scale; its colour is set to LineColor on every
        /// paint.
        /// </summary>
        private readonly SolidBrush labelBrush = new SolidBrush(Color.Blue);
        /// <summary>
        /// Centres the price text in the label on one line.
        /// </summary>
        private readonly StringFormat sformat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap };

        public ChartObjectHorizontalLine(string name)
            : base(name, new CoPointManagerPoint(), Color.Blue)
        {
            Cursor_type = "COHorLine";
            TypeName = "Горизонтальная линия";
        }

        protected override void OnPaintObject(Graphics g)
        {
            var point = GetCoPoint(0);
            if (point == null) return;
            // Spans the whole width of the chart box at the point's y, so only the point's price
            // places the line.
            DrawLine(g, LinePen, 0, point.Y, ChartBox.Width, point.Y);
        }

        protected internal override void OnPaintVerticalScale(Graphics g)
        {
            var point = GetCoPoint(0);
            if (point == null) return;
            // The label is ChartBox.Dh minus 3 pixels tall and centred on the line's y: Dh 17
            // gives 14 pixels, from y-7 to y+7, across the scale's width less two pixels each
            // side.
            int height = ChartBox.Dh - 3;
            int y = ChartBox.GetY(point.Price);
            labelBrush.Color = LineColor;
            var rect = new RectangleF(2, y - height / 2, ChartBox.VerticalScaleSize.Width - 4, height);
            g.FillRectangle(labelBrush, rect);
            g.DrawString(FormatHelper.ToNumericString(point.Price, ChartBox.DecimalDigits, ChartBox.DecimalDigits),
                ChartManager.TextFont, Brushes.White, rect, sformat);
        }

        protected internal override void OnPaintComment(Graphics g)
        {
            var point = GetCoPoint(0);
            if (point == null) return;
            var mouse = ChartBox.MousePosition();
            // The comment at the mouse shows the line's price with the chart's decimal digits.
            DrawComment(g, new ChartFigureComment("Price " + FormatHelper.ToNumericString(point.Price, ChartBox.DecimalDigits)),
                mouse.X, mouse.Y, ContentAlignment.MiddleRight);
        }
    }

    /// <summary>Вертикальная линия: a line through the whole height at one bar.</summary>
    [DoNotObfuscate]
    [Description("Вертикальная линия")]
    internal class ChartObjectVerticalLine : ChartObjectPen
    {
        public ChartObjectVerticalLine(string name)
            : base(name, new CoPointManagerPoint(), Color.Blue)
        {
            Cursor_type = "COVerLine";
            TypeName = "Вертикальная линия";
        }

        public override Color LineColor
        {
            get { return base.LineColor; }
            set
            {
                base.LineColor = value;
                // The next vertical line starts in the colour chosen last.
                if (ChartBox != null && ChartBox.ChartManager != null)
                    ChartBox.ChartManager.Style.VertLineColor = value;
            }
        }

        internal override void SetChartBox(ChartBox chartBox)
        {
            base.SetChartBox(chartBox);
            // A line not yet being created and with no points placed takes the last chosen colour
            // when it joins a chart box; base.LineColor is used so the style is not written again.
            if (!CoPoints.IsCreate && CoPoints.CountCoPointCreated == 0)
                base.LineColor = chartBox.ChartManager.Style.VertLineColor;
        }

        protected override void OnPaintObject(Graphics g)
        {
            var point = GetCoPoint(0);
            if (point == null) return;
            // Runs through the whole height of the chart box at the point's x.
            DrawLine(g, LinePen, point.X, 0, point.X, ChartBox.Height);
        }

        protected internal override void OnPaintComment(Graphics g)
        {
            var point = GetCoPoint(0);
            if (point == null) return;
            // The bar's close time is converted for display, then written with the current
            // culture's short date and time.
            var time = ChartBox.ChartManager.GetBarDisplayTime(ChartBox.GetCloseTime(point.BarIndex));
            var mouse = ChartBox.MousePosition();
            DrawComment(g, new ChartFigureComment("Time " + time.ToShortDateString() + " " + time.ToShortTimeString()),
                mouse.X, mouse.Y, ContentAlignment.MiddleRight);
        }
    }

    /// <summary>Прямоугольник between two opposite corners, filled in a pale tone of its colour.</summary>
    [DoNotObfuscate]
    [Description("Прямоугольник")]
    internal class ChartObjectRectagle : ChartObjectPen
    {
        /// <summary>
        /// Alpha 40 of 255 keeps the fill faint; its colour part is replaced with LineColor on each
        /// paint.
        /// </summary>
        private readonly SolidBrush fillBrush = new SolidBrush(Color.FromArgb(40, Color.Green));

        public ChartObjectRectagle(string name)
            : base(name, new CoPointManagerLine(), Color.Green)
        {
            Cursor_type = "CORectangle";
            TypeName = "Прямоугольник";
            // Filled by default, and OnLoadTemplate also falls back to true.
            Fill = true;
        }

        [Category("Style"), DisplayName("Заливка"), Description("Заливать прямоугольник")]
        public bool Fill { get; set; }

        protected override void OnPaintObject(Graphics g)
        {
            var p1 = GetCoPoint(0);
            var p2 = GetCoPoint(1);
            if (p1 == null || p2 == null) return;
            // Corners may be placed in any order and are normalised: points (50,80) and (10,20)
            // give left 10, top 20, right 50 and bottom 80.
            var rect = Rectangle.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
            if (Fill)
            {
                fillBrush.Color = Color.FromArgb(40, LineColor);
                g.FillRectangle(fillBrush, rect);
            }
            g.DrawRectangle(LinePen, rect);
            GraphicsPath.StartFigure();
            GraphicsPath.AddRectangle(rect);
            GraphicsPath.CloseFigure();
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("Fill", Fill);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            Fill = nodeManager.GetAttributeBoolean("Fill", true);
        }

        protected override void OnClone(ChartObject clone)
        {
            // The clone must be a ChartObjectRectagle; the direct cast throws otherwise.
            base.OnClone(clone);
            ((ChartObjectRectagle)clone).Fill = Fill;
        }
    }

    /// <summary>Текст: a text put at a bar and price.</summary>
    [DoNotObfuscate]
    [Description("Текст")]
    internal class ChartObjectLabel : ChartObject
    {
        private readonly SolidBrush brush = new SolidBrush(Color.Blue);
        /// <summary>
        /// Replaced only through Font, which ignores null, so it is never null.
        /// </summary>
        private Font font = new Font("Microsoft Sans Serif", 10);

        public ChartObjectLabel(string name)
            : base(name, new CoPointManagerPoint())
        {
            Cursor_type = "COLabel";
            TypeName = "Текст";
            Text = L.T("Текст");
            SetAnchorColor(Color.Blue);
        }

        [Category("Style"), DisplayName("Текст"), Description("Текст надписи")]
        public string Text { get; set; }

        [Category("Style"), DisplayName("Цвет"), Description("Цвет текста")]
        public Color TextColor
        {
            get { return brush.Color; }
            set
            {
                brush.Color = value;
                SetAnchorColor(value);
            }
        }

        [Category("Style"), DisplayName("Шрифт"), Description("Шрифт текста")]
        public Font Font
        {
            get { return font; }
            // Null keeps the current font.
            set { font = value ?? font; }
        }

        protected override void OnPaintObject(Graphics g)
        {
            var point = GetCoPoint(0);
            if (point == null || string.IsNullOrEmpty(Text)) return;
            // Measured before drawing so the hover outline and the hit area both match the text's
            // size.
            var size = g.MeasureString(Text, font);
            g.DrawString(Text, font, brush, point.X, point.Y);
            // A dotted outline in the text colour marks the label while the mouse is over it.
            if (ChartBox.ChartManager.SelectedFigureMouse == this)
                using (var pen = new Pen(brush.Color) { DashStyle = DashStyle.Dot })
                    g.DrawRectangle(pen, point.X, point.Y, size.Width, size.Height);
            GraphicsPath.StartFigure();
            GraphicsPath.AddRectangle(new RectangleF(point.X, point.Y, size.Width, size.Height));
            GraphicsPath.CloseFigure();
        }

        /// <summary>
        /// The whole text area takes the mouse, not only its outline.
        /// </summary>
        internal override bool CheckFigure(Point p)
        {
            // With no points in the path (no point placed or empty text) there are no bounds, so
            // nothing is hit.
            return GraphicsPath.PointCount > 0 && GraphicsPath.GetBounds().Contains(p);
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            // Null text is saved as an empty string.
            nodeManager.SetAttribute("Text", Text ?? "");
            nodeManager.SetAttribute("TextColor", TextColor);
            nodeManager.SetAttribute("FontName", font.Name);
            nodeManager.SetAttribute("FontSize", font.Size);
            nodeManager.SetAttribute("FontStyle", (int)font.Style);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            Text = nodeManager.GetAttributeString("Text", Text);
            TextColor = nodeManager.GetAttributeColor("TextColor", TextColor);
            // Font name, size and style flags each fall back to the current font's value when
            // missing.
            Font = new Font(nodeManager.GetAttributeString("FontName", font.Name), nodeManager.GetAttributeFloat("FontSize", font.Size),
                (FontStyle)nodeManager.GetAttributeInt32("FontStyle", (int)font.Style));
        }

        protected override void OnClone(ChartObject clone)
        {
            base.OnClone(clone);
            var label = (ChartObjectLabel)clone;
            label.Text = Text;
            label.TextColor = TextColor;
            // The clone is given the same Font instance, not a new one.
            label.Font = Font;
        }
    }

    /// <summary>
    /// Серия вертикальных линий: lines at the first point and then every period (the bars from
    /// the first to the second point) to the right edge.
    /// </summary>
    [DoNotObfuscate]
    [Description("Серия вертикальных линий")]
    internal class ChartObjectCycleLines : ChartObjectPen
    {
        public ChartObjectCycleLines(string name)
            : base(name, new CoPointManagerLine(), Color.Blue)
        {
            Cursor_type = "COCycleLines";
            TypeName = "Серия вертикальных линий";
        }

        protected override void OnPaintObject(Graphics g)
        {
            var p1 = GetCoPoint(0);
            if (p1 == null) return;
            var p2 = GetCoPoint(1);
            var pen = LinePen;
            DrawLine(g, pen, p1.X, 0, p1.X, ChartBox.Height);
            if (p2 == null) return;
            // Period is the bar distance between the points in either order; points on one bar
            // draw only the first line.
            int period = Math.Abs(p2.BarIndex - p1.BarIndex);
            if (period < 1) return;
            // Repeats from the leftmost point: points at bars 100 and 120 give period 20 and lines
            // at 120, 140, 160 and on.
            int first = Math.Min(p1.BarIndex, p2.BarIndex);
            // Bar index at the right edge of the box; no line is drawn past it.
            int last = ChartBox.GetBarIndex(ChartBox.Width);
            for (int bar = first + period; bar <= last; bar += period)
            {
                int x = ChartBox.GetX(bar);
                DrawLine(g, pen, x, 0, x, ChartBox.Height);
            }
        }
    }
}
