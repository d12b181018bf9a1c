/*
 * Implements the Fibonacci drawing tools: a level type, a base holding the levels and the caption
 * font and colour, a pen-based base, and arcs, an expansion and time zones. Levels are percentages
 * that each tool's OnPaintObject turns into radii or prices, while the time zones draw a number
 * sequence instead. Captions come from each level's Description. Drawn shapes are added to
 * GraphicsPath for mouse hits, and template and clone methods chain to the base before their own
 * data, with levels saved as a count plus indexed Level and LevelText attributes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using SmartAssembly.Attributes;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects.Fibonacci
{
    /// <summary>
    /// One level of a Fibonacci tool, in percent; its caption is the percentage unless set.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class FibonacciLevel
    {
        /// <summary>
        /// Null means the default caption, the value with one decimal and a percent sign in
        /// invariant culture: 61.8 gives "61.8%" and 50 gives "50.0%"; setting null brings the
        /// default back.
        /// </summary>
        private string description;

        [DisplayName("Значение"), Description("Уровень, %")]
        public float Value { get; set; }

        [DisplayName("Подпись"), Description("Подпись уровня")]
        public string Description
        {
            get { return description ?? Value.ToString("0.0", CultureInfo.InvariantCulture) + "%"; }
            set { description = value; }
        }

        public override string ToString()
        {
            // The property grid shows this text for a collapsed level.
            return Description;
        }
    }

    /// <summary>
    /// Base of the Fibonacci tools: the levels and the font and colour of their captions.
    /// </summary>
    internal abstract class ChartObjectFibo : ChartObject
    {
        /// <summary>
        /// Replaced only through Font, which ignores null, so it is never null.
        /// </summary>
        private Font font = new Font("Microsoft Sans Serif", 8);

        protected ChartObjectFibo(string name)
            : this(name, new CoPointManagerLine())
        {
        }

        protected ChartObjectFibo(string name, CoPointManager coPoints)
            : base(name, coPoints)
        {
            ForeBrush = new SolidBrush(Color.Chocolate);
            // Empty here; ChartObjectFiboPen fills each tool's default levels.
            Levels = new FibonacciLevel[0];
            SetAnchorColor(Color.Chocolate);
        }

        [Category("Style"), DisplayName("Уровни"), Description("Уровни Фибоначчи")]
        public FibonacciLevel[] Levels { get; set; }

        [Category("Style"), DisplayName("Шрифт"), Description("Шрифт подписей")]
        public Font Font
        {
            get { return font; }
            set { font = value ?? font; }
        }

        [Category("Style"), DisplayName("Цвет подписей"), Description("Цвет подписей")]
        public Color TextColor
        {
            get { return ForeBrush.Color; }
            set { ForeBrush.Color = value; }
        }

        /// <summary>
        /// Brush for all captions; TextColor reads and writes its colour.
        /// </summary>
        internal SolidBrush ForeBrush { get; }

        internal Size GetStringSize(Graphics g, string text)
        {
            var size = g.MeasureString(text, font);
            // Rounded up, so text 12.3 pixels high counts as 13.
            return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("TextColor", TextColor);
            nodeManager.SetAttribute("FontName", font.Name);
            nodeManager.SetAttribute("FontSize", font.Size);
            nodeManager.SetAttribute("LevelCount", Levels.Length);
            for (int i = 0; i < Levels.Length; i++)
            {
                nodeManager.SetAttribute("Level" + i, Levels[i].Value);
                // Description is written even when it is the default text, so each level's caption
                // is saved as text.
                nodeManager.SetAttribute("LevelText" + i, Levels[i].Description);
            }
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            TextColor = nodeManager.GetAttributeColor("TextColor", TextColor);
            // Only font name and size are kept here; the loaded font has the regular style.
            Font = new Font(nodeManager.GetAttributeString("FontName", font.Name), nodeManager.GetAttributeFloat("FontSize", font.Size));
            // -1 marks a template without levels, and the tool keeps its current ones; a count of
            // 0 gives an empty list.
            int count = nodeManager.GetAttributeInt32("LevelCount", -1);
            if (count < 0) return;
            var levels = new FibonacciLevel[count];
            for (int i = 0; i < count; i++)
            {
                // A missing level value reads as 0.
                levels[i] = new FibonacciLevel { Value = nodeManager.GetAttributeFloat("Level" + i, 0) };
                string text = nodeManager.GetAttributeString("LevelText" + i, null);
                // A saved caption equal to the default text is not set, so the level keeps a
                // default caption that follows its value.
                if (text != null && text != levels[i].Description)
                    levels[i].Description = text;
            }
            Levels = levels;
        }

        protected override void OnClone(ChartObject clone)
        {
            base.OnClone(clone);
            if (clone is ChartObjectFibo fibo)
            {
                fibo.Font = Font;
                fibo.TextColor = TextColor;
                // Levels are copied as new objects, so editing the clone's levels leaves this
                // object's levels as they are.
                fibo.Levels = Array.ConvertAll(Levels, l => new FibonacciLevel { Value = l.Value, Description = l.Description });
            }
        }
    }

    /// <summary>
    /// A Fibonacci tool drawn with one pen of its own colour (one pixel wider under the mouse).
    /// </summary>
    internal abstract class ChartObjectFiboPen : ChartObjectFibo
    {
        private readonly Pen pen = new Pen(Color.Chocolate, 1);
        /// <summary>
        /// Hover pen of width 2; LineColor keeps both pens in the same colour.
        /// </summary>
        private readonly Pen penSel = new Pen(Color.Chocolate, 2);

        protected ChartObjectFiboPen(string name, CoPointManager coPoints, float[] levels)
            : base(name, coPoints)
        {
            // Each tool passes its default percentages, such as 38.2, 50, 61.8 and 100 for the
            // arcs.
            Levels = Array.ConvertAll(levels, v => new FibonacciLevel { Value = v });
        }

        [Category("Style"), DisplayName("Цвет линий"), Description("Цвет линий")]
        public Color LineColor
        {
            get { return pen.Color; }
            set
            {
                pen.Color = value;
                penSel.Color = value;
                SetAnchorColor(value);
            }
        }

        protected Pen LinePen => ChartBox.ChartManager.SelectedFigureMouse == this ? penSel : pen;

        protected void AddToPath(float x1, float y1, float x2, float y2)
        {
            // Each segment is its own closed figure, so segments are not joined for hit testing.
            GraphicsPath.StartFigure();
            GraphicsPath.AddLine(x1, y1, x2, y2);
            GraphicsPath.CloseFigure();
        }

        protected void DrawCaption(Graphics g, FibonacciLevel level, float x, float y)
        {
            if (string.IsNullOrEmpty(level.Description)) return;
            // The caption's bottom sits on y, so the text appears above the given point.
            g.DrawString(level.Description, Font, ForeBrush, x, y - GetStringSize(g, level.Description).Height);
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("LineColor", LineColor);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // A missing colour falls back to Chocolate, not to the current colour.
            LineColor = nodeManager.GetAttributeColor("LineColor", Color.Chocolate);
        }

        protected override void OnClone(ChartObject clone)
        {
            base.OnClone(clone);
            ((ChartObjectFiboPen)clone).LineColor = LineColor;
        }
    }

    /// <summary>
    /// Дуги Фибоначчи: half circles about the second point through the levels of the distance
    /// between the two points (in pixels).
    /// </summary>
    [DoNotObfuscate, Description("Дуги Фибоначчи")]
    internal class ChartObjectFiboArcs : ChartObjectFiboPen
    {
        public ChartObjectFiboArcs(string name)
            : base(name, new CoPointManagerLine(), new[] { 38.2f, 50f, 61.8f, 100f })
        {
            Cursor_type = "COFiboArcs";
            TypeName = "Дуги Фибоначчи";
        }

        protected override void OnPaintObject(Graphics g)
        {
            var a = GetCoPoint(0);
            var b = GetCoPoint(1);
            if (a == null || b == null) return;
            var pen = LinePen;
            using (var trend = new Pen(pen.Color) { DashStyle = DashStyle.Dash })
                g.DrawLine(trend, a.X, a.Y, b.X, b.Y);
            AddToPath(a.X, a.Y, b.X, b.Y);
            // Pixel distance between the points, in double: a at (0,0) and b at (30,40) give 50,
            // and the 61.8 level a radius of 30.9.
            double distance = Math.Sqrt((double)(b.X - a.X) * (b.X - a.X) + (double)(b.Y - a.Y) * (b.Y - a.Y));
            // The arcs open away from the first point: upwards when it lies below the second.
            float start = a.Y > b.Y ? 180 : 0;
            foreach (var level in Levels)
            {
                float r = (float)(distance * level.Value / 100);
                // Radii under one pixel or above 100000 are skipped.
                if (r < 1 || r > 100000) continue;
                g.DrawArc(pen, b.X - r, b.Y - r, 2 * r, 2 * r, start, 180);
                GraphicsPath.StartFigure();
                GraphicsPath.AddArc(b.X - r, b.Y - r, 2 * r, 2 * r, start, 180);
                // Captions sit at b's x: on the top of an arc opening upwards, or one text height
                // below the bottom of an arc opening down, since DrawCaption puts text above y.
                DrawCaption(g, level, b.X, a.Y > b.Y ? b.Y - r : b.Y + r + GetStringSize(g, "0").Height);
            }
        }
    }

    /// <summary>
    /// Расширение Фибоначчи: from the move A-B, the levels projected from the third point C.
    /// </summary>
    [DoNotObfuscate, Description("Расширение Фибоначчи")]
    internal class ChartObjectFiboExpansion : ChartObjectFiboPen
    {
        public ChartObjectFiboExpansion(string name)
            : base(name, new CoPointManagerLineExpansion(), new[] { 61.8f, 100f, 161.8f })
        {
            Cursor_type = "COFiboExp";
            TypeName = "Расширение Фибоначчи";
        }

        protected override void OnPaintObject(Graphics g)
        {
            var a = GetCoPoint(0);
            var b = GetCoPoint(1);
            if (a == null || b == null) return;
            var pen = LinePen;
            using (var trend = new Pen(pen.Color) { DashStyle = DashStyle.Dash })
            {
                g.DrawLine(trend, a.X, a.Y, b.X, b.Y);
                AddToPath(a.X, a.Y, b.X, b.Y);
                var c = GetCoPoint(2);
                // Until C is placed only the A-B line is drawn.
                if (c == null) return;
                g.DrawLine(trend, b.X, b.Y, c.X, c.Y);
                AddToPath(b.X, b.Y, c.X, c.Y);
                // Level lines start at the smaller of c's x and the later of a's and b's x, and
                // reach the right edge, or c when it lies further right.
                int left = Math.Min(c.X, Math.Max(a.X, b.X));
                int right = Math.Max(ChartBox.Width, c.X);
                foreach (var level in Levels)
                {
                    // Price is C plus the A-B move times the level: A 100, B 120, C 110 give
                    // 122.36 at 61.8%, 130 at 100% and 142.36 at 161.8%; a falling move puts the
                    // levels below C.
                    float price = c.Price + (b.Price - a.Price) * level.Value / 100;
                    int y = ChartBox.GetY(price);
                    g.DrawLine(pen, left, y, right, y);
                    AddToPath(left, y, right, y);
                    DrawCaption(g, level, left, y);
                }
            }
        }
    }

    /// <summary>
    /// Временные зоны Фибоначчи: vertical lines at the first point and after 1, 2, 3, 5, 8, 13...
    /// periods, a period being the bars between the two points (at least one).
    /// </summary>
    [DoNotObfuscate, Description("Временные зоны Фибоначчи")]
    internal class ChartObjectFiboTimeZones : ChartObjectFiboPen
    {
        public ChartObjectFiboTimeZones(string name)
            : base(name, new CoPointManagerLine(), new float[0])
        {
            Cursor_type = "COFiboTimeZones";
            TypeName = "Временные зоны Фибоначчи";
        }

        protected override void OnPaintObject(Graphics g)
        {
            var a = GetCoPoint(0);
            if (a == null) return;
            var b = GetCoPoint(1);
            // Without a second point, or with both points on one bar, the period is one bar.
            int period = b == null ? 1 : Math.Max(1, Math.Abs(b.BarIndex - a.BarIndex));
            int first = b == null ? a.BarIndex : Math.Min(a.BarIndex, b.BarIndex);
            int last = ChartBox.GetBarIndex(ChartBox.Width);
            var pen = LinePen;
            int x0 = ChartBox.GetX(first);
            // The first line marks the start bar, the leftmost point.
            g.DrawLine(pen, x0, 0, x0, ChartBox.Height);
            AddToPath(x0, 0, x0, ChartBox.Height);
            // n walks 1, 2, 3, 5, 8 by adding the previous term each step; period 10 from bar 100
            // puts lines at 110, 120, 130, 150 and 180.
            long previous = 1;
            for (long n = 1; first + n * period <= last; )
            {
                int x = ChartBox.GetX((int)(first + n * period));
                g.DrawLine(pen, x, 0, x, ChartBox.Height);
                AddToPath(x, 0, x, ChartBox.Height);
                // Each line is labelled with its n near the top, in the caption font and colour.
                g.DrawString(n.ToString(CultureInfo.InvariantCulture), Font, ForeBrush, x + 2, 2);
                long next = n + previous;
                previous = n;
                n = next;
                // Stops before n times the period could pass int.MaxValue and break the int cast
                // above.
                if (n > int.MaxValue / period) break;
            }
        }
    }
}
